/*
 * Describes one column as HReport uses it: Name gives the CSV header, ColumnName upper-cased is
 * the DataRow key, and ListName's text selects the translation list.
 */
using LDDC.Enums;

namespace LDDC.Types
{
    public class TableColumn
    {
        public string Name { get; set; }
        public ColumnType Type { get; set; }
        public string ColumnName { get; set; }
        public string ColumnType { get; set; }
        public ColumnPosition Position { get; set; }
        public List? ListName { get; set; }
        public bool IsFilter { get; set; }
        public bool HasMultipleValues { get; set; }
        public bool HasRange { get; set; }
    }
}
