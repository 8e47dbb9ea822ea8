/*
 * Checks which policies HTestCase.FindPolicies returns for a single filter and how HTestCase.Find
 * tags policies with a test case id. xUnit makes a new instance for each test, so the constructor
 * runs StandIn.Prepare before every test and each starts from freshly prepared helper tables with
 * nothing tagged.
 */
using System.Collections.Generic;
using System.Linq;
using LDDC.Embedded;
using LDDC.Helpers;
using LDDC.Types;
using Xunit;

namespace LDDC.Tests
{
    /// <summary>
    /// The where-clause rules of HTestCase and the tagging rules that the test-case job rests on.
    /// </summary>
    public class TestCaseRulesTests
    {
        public TestCaseRulesTests()
        {
            StandIn.Prepare();
        }

        [Theory]
        [InlineData("runningfiles", "ANY_VALUE", "P0000001 P0000002 P0000004 P0000005")]
        [InlineData("runningfiles", "NO", "P0000003 P0000006")]
        [InlineData("runningfiles", "SEVERAL", "P0000001 P0000004")]
        [InlineData("runningfiles", "Surrender", "P0000002 P0000004")]
        [InlineData("product", "Pension Plan", "P0000002 P0000005")]
        [InlineData("totalpremiums", "500|1000", "P0000002 P0000005")]
        [InlineData("insbirthyear", "1955|1965", "P0000001 P0000004")]
        [InlineData("hrmonthindexation", "7", "P0000004")]
        [InlineData("name", "P0000003", "P0000003")]
        [InlineData("insbirthyear", "1972", "P0000002")]
        public void FilterSelectsMatchingPolicies(string filter, string value, string expected)
        {
            // Number 10 is above every expected count, so the cap on results never hides a match.
            var testCase = new TestCase { Number = 10, Filters = { new TestCaseFilter { Name = filter, Value = value } } };

            // Results are sorted before comparing, so each expected list must be written in name
            // order.
            Assert.Equal(expected.Split(' '), HTestCase.FindPolicies(testCase).OrderBy(name => name));
        }

        [Fact]
        public void TestCaseWithoutFiltersFindsUpToItsNumber()
        {
            // With no filter, the result is capped at Number: three names here.
            Assert.Equal(3, HTestCase.FindPolicies(new TestCase { Number = 3 }).Count());
        }

        [Fact]
        public void ListItemMatchesWholeValuesOfAMultiValuedColumn()
        {
            // P0000003 otherwise has no running files; the value set here must not make it count
            // as Surrender.
            EmbeddedScript.ExecuteNonQuery("update lddc_policies set running_files = '12' where name = 'P0000003'");
            try
            {
                var surrender = new TestCase { Number = 10, Filters = { new TestCaseFilter { Name = "runningfiles", Value = "Surrender" } } };

                Assert.Equal(new[] { "P0000002", "P0000004" }, HTestCase.FindPolicies(surrender).OrderBy(name => name));
            }
            finally
            {
                // Undone in finally so a failed assertion still leaves the column as it was.
                EmbeddedScript.ExecuteNonQuery("update lddc_policies set running_files = null where name = 'P0000003'");
            }
        }

        [Fact]
        public void TestCaseTagsAtMostItsNumberAndNoPolicyTwice()
        {
            var individual = new List<TestCaseFilter> { new TestCaseFilter { Name = "policytype", Value = "Individual" } };

            // Case 1 tags one policy; case 2 asks for ten, but the assertions expect only the
            // three Individual policies left untagged, with none shared between the two.
            HTestCase.Find(new TestCase { Id = 1, Number = 1, Filters = individual });
            HTestCase.Find(new TestCase { Id = 2, Number = 10, Filters = individual });

            Assert.Single(StandIn.Tagged(1));
            Assert.Equal(3, StandIn.Tagged(2).Length);
            Assert.Empty(StandIn.Tagged(1).Intersect(StandIn.Tagged(2)));
        }
    }
}
