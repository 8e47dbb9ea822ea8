using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LDDC.Tests
{
    /// <summary>
    /// The console jobs, started through Program.Main as a user starts them.
    /// </summary>
    public class ConsoleStartTests
    {
        /// <summary>
        /// RunTestCases looks for reports in the folder the test assembly runs from.
        /// </summary>
        private static readonly string ReportFolder = AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void MissingConnectionStringIsReported()
        {
            Assert.Contains("Connection string was not found.", StandIn.Run("/TC", "/PL"));
            // StandIn.Run keeps Main's return value, so this is the code Main gave back for the
            // missing connection string.
            Assert.Equal(1, StandIn.ExitCode);
        }

        [Fact]
        public void MalformedConnectionStringIsRejected()
        {
            Assert.Contains("Invalid connection string!", StandIn.Run("/TC", "/CNC", "Host=localhost;Password=lddc", "/PL"));
        }

        [Fact]
        public void PreparationCreatesAndFillsTheHelperTables()
        {
            StandIn.DropHelperTables();

            var output = StandIn.Run("/P", "/CNC", StandIn.ConnectionString, "/PL");

            Assert.Contains("Preparation procedure completed!", output);
            // Each expected count comes from the program's own definitions: one row per catalogue
            // column, one per policy, and one list name per member of Enums.List.
            Assert.Equal(Helpers.HTableColumn.AllColumns.Count, StandIn.Count("select count(*) from lddc_policies_columns"));
            Assert.Equal(StandIn.Count("select count(*) from policy"), StandIn.Count("select count(*) from lddc_policies"));
            Assert.Equal(Enum.GetNames(typeof(Enums.List)).Length, StandIn.Count("select count(distinct list_name) from lddc_list_item"));
        }

        [Fact]
        public void RefreshingListsTwiceKeepsEachItemOnce()
        {
            StandIn.DropHelperTables();

            Assert.Contains("Connection is established!", StandIn.Run("/RL", "/CNC", StandIn.ConnectionString, "/PL"));
            var items = StandIn.Count("select count(*) from lddc_list_item");
            StandIn.Run("/RL", "/CNC", StandIn.ConnectionString, "/PL");

            // Without this the test would also pass if the job loaded nothing, since zero would
            // equal zero.
            Assert.True(items > 0);
            Assert.Equal(items, StandIn.Count("select count(*) from lddc_list_item"));
            // Counting distinct list_name and value pairs shows the second run added no duplicate
            // item.
            Assert.Equal(items, StandIn.Count("select count(*) from (select distinct list_name, value from lddc_list_item) items"));
        }

        [Fact]
        public void TestCasesOfADatasetAreReported()
        {
            StandIn.Prepare();
            // Relative, since an absolute path here starts with the switch character '/'.
            var dataset = "lddc-test-dataset.xml";
            File.WriteAllText(dataset, @"<Dataset>
  <SpecificPolicies><PolicyNumber>P0000003</PolicyNumber><PolicyNumber>P9999999</PolicyNumber></SpecificPolicies>
  <TestCase id=""7"" number=""1""><!-- pension --><product>Pension Plan</product><paymentfrequency /></TestCase>
  <TestCase id=""8"" number=""1""><product>Savings Plus</product><paymentfrequency>Monthly</paymentfrequency></TestCase>
</Dataset>");

            var report = RunTestCases("/TC", "/CNC", StandIn.ConnectionString, "/DS", dataset, "/PL");

            // Report lines begin with the test case id; the assertions expect 0 for each policy
            // named under SpecificPolicies, including one the database lacks.
            Assert.Single(report, line => line.StartsWith("0;1003;") && line.Contains(";P0000003;Life Classic;"));
            Assert.Single(report, line => line.StartsWith("0;") && line.Contains(";P9999999 - NOT FOUND;"));
            var found = Assert.Single(report, line => line.StartsWith("7;"));
            Assert.Contains(";Pension Plan;", found);
            // Pension Plan matches both P0000002 and P0000005 (see TestCaseRulesTests), and either
            // may be taken, so the expected running-file text follows the policy that was chosen.
            Assert.Contains(found.Contains(";P0000002;") ? ";Surrender;" : ";Death claim;", found);
            // The test expects no policy to be Savings Plus with monthly payments, so case 8 must
            // still appear, as a NOT FOUND line.
            Assert.Single(report, line => line.StartsWith("8;") && line.Contains(";NOT FOUND;"));
        }

        [Fact]
        public void DefaultDatasetIsUsedWithoutOne()
        {
            StandIn.Prepare();

            var report = RunTestCases("/TC", "/CNC", StandIn.ConnectionString, "/PL");

            // Only ids 1 to 5 are checked, so further cases in the default dataset don't affect
            // the result.
            Assert.All(new[] { "1;", "2;", "3;", "4;", "5;" }, id => Assert.Contains(report, line => line.StartsWith(id)));
        }

        [Fact]
        public void FullModePreparesThenFindsTestCases()
        {
            // Dropping the helper tables first means a report can only be found if the /F run
            // prepared them itself.
            StandIn.DropHelperTables();

            var report = RunTestCases("/F", "/CNC", StandIn.ConnectionString, "/PL");

            Assert.Equal(StandIn.Count("select count(*) from policy"), StandIn.Count("select count(*) from lddc_policies"));
            Assert.Contains(report, line => line.StartsWith("1;"));
        }

        private static string[] RunTestCases(params string[] args)
        {
            // With earlier reports gone, Single below fails if the run wrote no report or more
            // than one.
            foreach (var old in Directory.GetFiles(ReportFolder, "Default test cases results *.csv"))
            {
                File.Delete(old);
            }

            var output = StandIn.Run(args);

            Assert.Contains("Test case procedure completed!", output);
            return File.ReadAllLines(Directory.GetFiles(ReportFolder, "Default test cases results *.csv").Single());
        }
    }
}
