/*
 * Code-behind for the add-filter window; it only loads its XAML.
 */
using System.Windows;

namespace LDDC.GUI.Views.EditDataset
{
    public partial class AddTestCaseFilterView : Window
    {
        public AddTestCaseFilterView()
        {
            InitializeComponent();
        }
    }
}
