/*
 * Code-behind for the miscellaneous functions user control; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace LDDC.GUI.Views.Misc
{
    public partial class MiscFunctionsView : UserControl
    {
        #region CONSTRUCTORS
        public MiscFunctionsView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
