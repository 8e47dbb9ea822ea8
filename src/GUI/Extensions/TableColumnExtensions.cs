/*
 * Maps a TableColumn to the filter column model the grid builds its columns from, copying its
 * fields across.
 */
using LDDC.GUI.Models;
using LDDC.Types;

namespace LDDC.GUI.Extensions
{
    public static class TableColumnExtensions
    {
        public static TestCaseFilterColumn ToTestCaseFilterColumn(this TableColumn tableColumn)
        {
            // The binding path is the lowercased name with spaces removed, e.g. Policy Status
            // becomes policystatus.
            return new TestCaseFilterColumn
            {
                Header      = tableColumn.Name,
                BindingPath = tableColumn.Name.ToLower().Replace(" ", ""),
                DataType    = tableColumn.Type,
                HasRange    = tableColumn.HasRange,
                ListType    = tableColumn.ListName,
                Position    = tableColumn.Position
            };
        }
    }
}
