/*
 * Loads every named filter list from the database into the static Collection and maps stored
 * values back to item names. HTestCase also reads Collection, so Initialize must run before either
 * of them uses it.
 */
using LDDC.Embedded;
using LDDC.Types;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace LDDC.Helpers
{
    public static class HList
    {
        public static List<FilterList> Collection { get; set; }

        public static void Initialize()
        {
            Collection = new List<FilterList>();

            List<DataRow> allListItems = EmbeddedScript.ExecuteRowCollectionScript("Table.GetLddcListItems");
            // GroupBy keeps the order in which list names first appear, and keeps each group's
            // rows in query order, which becomes the item order.
            IEnumerable<IGrouping<string, DataRow>> listsGroups = allListItems.GroupBy(row => row["LIST_NAME"].ToString());

            foreach (IGrouping<string, DataRow> listGroup in listsGroups)
            {
                // The (short) cast unboxes POSITION, so the column must come back as a 16-bit
                // integer.
                FilterList currentList = new FilterList()
                {
                    Name = listGroup.Key,
                    Items = listGroup.Select(group => new FilterListItem() { Position = (short)group["POSITION"], Value = group["VALUE"].ToString(), Name = group["NAME"].ToString() }).ToList()
                };

                Collection.Add(currentList);
            }
        }

        public static string GetValue(string listName, string value)
        {
            // listName must name a loaded list; a value that matches no item returns null.
            return Collection.FirstOrDefault(list => list.Name == listName)
                .Items.Where(item => item.Value == value)
                .Select(item => item.Name).FirstOrDefault();
        }
    }
}
