/*
 * The window builds its view model after InitializeComponent, because that call creates the
 * dgSearchPolicies grid.
 */
using LDDC.GUI.ViewModels.Misc;
using System.Windows;

namespace LDDC.GUI.Views.Misc
{
    public partial class SearchPoliciesView : Window
    {
        public SearchPoliciesView()
        {
            InitializeComponent();

            DataContext = new SearchPoliciesViewModel(dgSearchPolicies);
        }
    }
}
