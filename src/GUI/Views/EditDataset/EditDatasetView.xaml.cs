/*
 * Window for editing a dataset; each constructor loads the XAML, then sets a view model given the
 * test-case grid and, when editing, the existing dataset.
 */
using System.Windows;
using System.Windows.Controls;
using LDDC.GUI.ViewModels.EditDataset;
using LDDC.Helpers;
using LDDC.Types;

namespace LDDC.GUI.Views.EditDataset
{
    public partial class EditDatasetView : Window
    {
        public EditDatasetView()
        {
            InitializeComponent();
            DataContext = new EditDatasetViewModel(dgTestCases);
        }

        public EditDatasetView(Dataset dataset)
        {
            InitializeComponent();
            DataContext = new EditDatasetViewModel(dataset, dgTestCases);
        }
    }
}
