/*
 * Kinds of data a filter column holds, including list-backed values.
 */
namespace LDDC.Enums
{
    public enum ColumnType
    {
        Date,
        Decimal,
        List,
        Number,
        String
    }
}
