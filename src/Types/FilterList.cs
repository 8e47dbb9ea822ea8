/*
 * A named list of filter items; the constructor starts Items empty, so items can be added without
 * a null check.
 */
using System.Collections.Generic;

namespace LDDC.Types
{
    public class FilterList
    {
        public string Name { get; set; }
        public List<FilterListItem> Items { get; set; }

        public FilterList()
        {
            Items = new List<FilterListItem>();
        }
    }
}
