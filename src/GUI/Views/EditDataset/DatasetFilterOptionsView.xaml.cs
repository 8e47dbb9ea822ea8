/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace LDDC.GUI.Views.EditDataset
{
    public partial class DatasetFilterOptionsView : UserControl
    {
        public DatasetFilterOptionsView() => InitializeComponent();
    }
}
