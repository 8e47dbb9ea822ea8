/*
 * Filter model list that can also be indexed by filter name.
 */
using System.Collections.Generic;
using System.Linq;

namespace LDDC.GUI.Models
{
    public class TestCaseFilterCollection : List<TestCaseFilterModel>
    {
        public TestCaseFilterCollection()
            : base()
        {

        }

        public TestCaseFilterCollection(IEnumerable<TestCaseFilterModel> filters)
            : base(filters)
        {

        }

        public TestCaseFilterModel this[string name]
        {
            get
            {
                // SingleOrDefault throws if two filters share the name.
                TestCaseFilterModel filter = this.SingleOrDefault(f => f.Name == name);

                // An unknown name yields a detached model with null Value; it is not added, so
                // edits made to it are not kept.
                if (filter == null)
                {
                    filter       = new TestCaseFilterModel();
                    filter.Value = null;
                }

                return filter;
            }
        }
    }
}
