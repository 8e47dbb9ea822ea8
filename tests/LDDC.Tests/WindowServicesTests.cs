using System;
using System.IO;
using System.Linq;
using LDDC.Helpers;
using LDDC.Services;
using LDDC.Types;
using Xunit;

namespace LDDC.Tests
{
    /// <summary>
    /// The services behind the window's jobs, which run without WPF.
    /// </summary>
    public class WindowServicesTests
    {
        private readonly DbConnectionSetupService connectionService = new DbConnectionSetupService(new SilentStatusDisplay());

        [Fact]
        public void ConnectionProfilesAreSavedAndEdited()
        {
            UseFreshSettings();

            connectionService.AddConnectionString("test", StandIn.ConnectionString);
            // Adding a second profile under a name already saved throws.
            Assert.Throws<InvalidOperationException>(() => connectionService.AddConnectionString("test", StandIn.ConnectionString));
            connectionService.UpdateConnectionStringValueByName("test", "stand-in", StandIn.ConnectionString);

            Assert.Equal(new[] { "stand-in" }, connectionService.GetAllConnectionNames());
            // The safe value leaves out the Password entry and keeps the others in order.
            Assert.Equal("User Id=lddc;Data Source=localhost:55432/lddc", connectionService.GetSafeConnectionStringValueByName("stand-in"));
        }

        [Fact]
        public void ConnectingByNameNeedsEveryHelperTable()
        {
            UseFreshSettings();
            connectionService.AddConnectionString("stand-in", StandIn.ConnectionString);
            StandIn.Prepare();
            // With one helper table missing, connecting by name must fail and leave the connection
            // closed.
            Embedded.EmbeddedScript.ExecuteNonQuery("drop table lddc_policies");

            Assert.Throws<InvalidOperationException>(() => connectionService.SetupConnectionByName("stand-in"));
            Assert.Equal(System.Data.ConnectionState.Closed, HConnection.Connection.State);

            // Preparing again recreates the dropped table, so the same profile now connects.
            StandIn.Prepare();
            connectionService.SetupConnectionByName("stand-in");

            Assert.Equal(System.Data.ConnectionState.Open, HConnection.Connection.State);
            Assert.Equal(new DateTime(2026, 11, 30), connectionService.GetExportDumpDate());
        }

        [Fact]
        public void ClearDbRefillsThePolicies()
        {
            StandIn.Prepare();
            // Tags two policies first, so the refill can be shown to drop their tags.
            HTestCase.Find(new TestCase { Id = 3, Number = 2 });
            var policies = new LddcDbTableService("lddc_policies", new SilentStatusDisplay());

            policies.TruncateTable();
            Assert.Equal(0, StandIn.Count("select count(*) from lddc_policies"));
            policies.UpdateTableRecords();

            // Refilling restores one row per policy after the truncate emptied the table.
            Assert.Equal(StandIn.Count("select count(*) from policy"), StandIn.Count("select count(*) from lddc_policies"));
            Assert.Empty(StandIn.Tagged(3));
        }

        [Fact]
        public void ClearTestCasesUntagsEveryPolicy()
        {
            StandIn.Prepare();
            HTestCase.Find(new TestCase { Id = 4, Number = 3 });
            Assert.Equal(3, StandIn.Tagged(4).Length);

            HTestCase.Refresh();

            // After Refresh no policy row keeps a test case id.
            Assert.Equal(0, StandIn.Count("select count(*) from lddc_policies where test_case is not null"));
        }

        [Fact]
        public void SearchFindsPolicyNumbers()
        {
            StandIn.Prepare();
            var testCase = new TestCase { Number = 1, Filters = { new TestCaseFilter { Name = "product", Value = "Savings Plus" } } };

            var found = new PolicySearchService(new SilentStatusDisplay()).SearchPoliciesByTestCase(testCase);

            // Savings Plus is held only by P0000004, so a number of one still finds just that
            // policy.
            Assert.Equal(new[] { "P0000004" }, found);
        }

        private static void UseFreshSettings()
        {
            HXml.LddcSettingsPath = Path.Combine(Path.GetTempPath(), "lddc-test-settings");
            File.Delete(Path.Combine(HXml.LddcSettingsPath, HXml.LddcSettingsFileName));
            // Deleting before creating means each test starts with no saved profiles.
            HXml.CreateLddcSettingsFile();
        }
    }
}
