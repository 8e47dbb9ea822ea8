using System;
using System.IO;
using System.Linq;
using LDDC.Embedded;
using LDDC.Helpers;
using LDDC.Services.Interfaces;

namespace LDDC.Tests
{
    /// <summary>
    /// Reaches the stand-in database that stubs/oracle-db/start.sh runs, and starts the program as a
    /// user does, with its console output captured.
    /// </summary>
    internal static class StandIn
    {
        /// <summary>
        /// Written in the Oracle form, which the OracleConnection stub turns into a PostgreSQL
        /// connection to port 55432 on localhost.
        /// </summary>
        public const string ConnectionString = "User Id=lddc;Password=lddc;Data Source=localhost:55432/lddc";

        public static int ExitCode { get; private set; }

        public static string Run(params string[] args)
        {
            var output = new StringWriter();
            var standardOutput = Console.Out;
            Console.SetOut(TextWriter.Synchronized(output));
            try
            {
                ExitCode = Program.Main(args);
            }
            finally
            {
                // Restored in finally so a throwing Main does not leave later output going into
                // this buffer.
                Console.SetOut(standardOutput);
                // Reset so that an exit code set during the run does not become the test process's
                // own.
                Environment.ExitCode = 0;
            }

            return output.ToString();
        }

        public static void Connect()
        {
            var connection = new HConnection();
            connection.Close();
            connection.Open(ConnectionString);
        }

        public static long Count(string sql)
        {
            Connect();
            // Reads the first column of the first row; Convert accepts whichever integer type the
            // query gives.
            return Convert.ToInt64(EmbeddedScript.ExecuteQuery(sql).Rows[0][0]);
        }

        public static void DropHelperTables()
        {
            Connect();
            // One statement drops all three, and if exists lets it run when some are already gone.
            EmbeddedScript.ExecuteNonQuery("drop table if exists lddc_policies, lddc_policies_columns, lddc_list_item");
        }

        /// <summary>
        /// Helper tables made by the preparation job, with no policy tagged, the catalogue and the
        /// lists loaded and the connection open.
        /// </summary>
        public static void Prepare()
        {
            Run("/P", "/CNC", ConnectionString, "/PL");
            Connect();
            HTableColumn.Initialize();
            HList.Initialize();
            HTestCase.Refresh();
        }

        public static string[] Tagged(int testCaseId)
        {
            Connect();
            // Ordered by name so callers get the same array for the same tags.
            return EmbeddedScript.ExecuteQuery($"select name from lddc_policies where test_case = {testCaseId} order by name")
                .Rows.Cast<System.Data.DataRow>().Select(row => row[0].ToString()).ToArray();
        }
    }

    /// <summary>
    /// Ignores every status and progress call, so services can be built in tests with no display.
    /// </summary>
    internal class SilentStatusDisplay : IStatusDisplayService
    {
        public void DisplayStatusMessage(string message) { }
        public void DisplayPercentageProgress(string comment, int currentIndex, int targetIndex) { }
        public void StartDisplayingProgressSimulation(int millisecondsInterval = 200) { }
        public void StopDisplayingProgressSimulation() { }
    }
}
