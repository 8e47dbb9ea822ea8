/*
 * A test case identified by Id; Filters starts as an empty list, so filters can be added at once.
 */
using System.Collections.Generic;

namespace LDDC.Types
{
    public class TestCase
    {
        public int Id { get; set; }
        public int Number { get; set; }
        public List<TestCaseFilter> Filters { get; set; }

        public TestCase()
        {
            Filters = new List<TestCaseFilter>();
        }
    }
}
