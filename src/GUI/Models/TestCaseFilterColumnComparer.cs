/*
 * Treats filter columns as equal when their binding paths match, ignoring header, type and all
 * other fields.
 */
using System.Collections.Generic;

namespace LDDC.GUI.Models
{
    public class TestCaseFilterColumnComparer : IEqualityComparer<TestCaseFilterColumn>
    {
        public bool Equals(TestCaseFilterColumn x, TestCaseFilterColumn y)
        {
            return x.BindingPath == y.BindingPath;
        }

        public int GetHashCode(TestCaseFilterColumn obj)
        {
            return obj.BindingPath.GetHashCode();
        }
    }
}
