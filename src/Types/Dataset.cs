/*
 * Holds the test cases and the specific policy numbers to search for. It can sort the cases in
 * place or build a merged list in which each policy number becomes a one-filter test case placed
 * ahead of the regular ones.
 */
using System.Collections.Generic;

namespace LDDC.Types
{
    public class Dataset
    {
        public List<TestCase> TestCases { get; set; }
        public List<string> SpecificPolicyNumbers { get; set; }

        public void OrderTestCasesByFilters()
        {
            // Sorts by descending filter count, so a case with 3 filters comes before one with 1.
            TestCases.Sort((x, y) => y.Filters.Count.CompareTo(x.Filters.Count));
        }

        public void OrderTestCasesByIds()
        {
            // Sorts by ascending Id; List.Sort is unstable, so cases with equal Ids may change
            // order.
            TestCases.Sort((x, y) => x.Id.CompareTo(y.Id));
        }

        public List<TestCase> GetCombinedTestCasesList()
        {
            var unifiedTestCases = new List<TestCase>();

            // Neither list is initialized by this class, so both must be set before this is
            // called.
            foreach (var policyNumber in SpecificPolicyNumbers)
            {
                // Id keeps its default of 0, the same TEST_CASE value HReport uses for
                // policy-number rows.
                var testCase = new TestCase { Number = 1, Filters = new List<TestCaseFilter> { new TestCaseFilter { Name = "name", Value = policyNumber } } };

                unifiedTestCases.Add(testCase);
            }

            unifiedTestCases.AddRange(TestCases);

            return unifiedTestCases;
        }
    }
}
