/*
 * Data grid column whose cells bind to one property path: a read-only text block while viewing and
 * a RangeFilterEditingCell while editing. The path is stored once at construction and reused for
 * every cell.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LDDC.GUI.Views.EditDataset;

namespace LDDC.GUI.Columns
{
    public class RangeFilterColumn : DataGridBoundColumn
    {
        #region Fields

        private readonly string _rangeFilterValuePath;

        #endregion

        public RangeFilterColumn(string rangeFilterValuePath)
            : base()
        {
            _rangeFilterValuePath = rangeFilterValuePath;
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            var editingCell = new RangeFilterEditingCell();
            // Two-way, so values entered in the range editor are written back through the path.
            editingCell.SetBinding(RangeFilterEditingCell.FilterValueProperty, new Binding(_rangeFilterValuePath) { Mode = BindingMode.TwoWay });

            return editingCell;
        }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            // A text block already in the cell is reused as is; only a newly created one gets the
            // binding.
            TextBlock txtblk = cell.Content as TextBlock;

            if (txtblk == null)
            {
                txtblk = new TextBlock();
                txtblk.SetBinding(TextBlock.TextProperty, new Binding(_rangeFilterValuePath) { Mode = BindingMode.OneWay });
            }

            return txtblk;
        }
    }
}
