/*
 * Code-behind for the progress user control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace LDDC.GUI.Views
{
    public partial class AppProgressView : UserControl
    {
        public AppProgressView()
        {
            InitializeComponent();
        }
    }
}
