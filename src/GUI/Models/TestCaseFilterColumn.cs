/*
 * Describes one grid filter column; ListType names its value list and is read by column building
 * when DataType is List.
 */
using LDDC.Enums;

namespace LDDC.GUI.Models
{
    public class TestCaseFilterColumn
    {
        public string       Header      { get; set; }
        public string       BindingPath { get; set; }
        public List?        ListType    { get; set; }
        public ColumnPosition Position    { get; set; }
        public ColumnType   DataType    { get; set; }
        public bool         HasRange    { get; set; }
    }
}
