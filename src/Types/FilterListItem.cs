/*
 * Plain data for one entry of a FilterList, with no logic of its own.
 */
namespace LDDC.Types
{
    public class FilterListItem
    {
        public int Position { get; set; }
        public string Value { get; set; }
        public string Name { get; set; }
    }
}
