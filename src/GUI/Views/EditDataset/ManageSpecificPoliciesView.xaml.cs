/*
 * Window whose code-behind only loads its XAML-defined content.
 */
using System.Windows;

namespace LDDC.GUI.Views.EditDataset
{
    public partial class ManageSpecificPoliciesView : Window
    {
        public ManageSpecificPoliciesView() => InitializeComponent();
    }
}
