/*
 * Drives a console run against the database. It checks and opens the connection, loads the table
 * column definitions, and then runs the steps chosen by the mode. Three LddcDbTableService
 * instances handle the lddc_list_item, lddc_policies_columns and lddc_policies tables. A
 * DatasetService loads the dataset, finds test cases and prints them. Any exception ends the run
 * with its message and exit code 1, and the connection helper is closed whether the run succeeds
 * or fails.
 */
using System;
using LDDC.Enums;
using LDDC.Helpers;
using LDDC.Services;
using LDDC.Services.Interfaces;
using LDDC.Strategies.Interfaces;

namespace LDDC.Strategies
{
    /// <summary>
    /// Runs the console procedure chosen by the mode: preparation, list refresh, test-case search,
    /// or preparation followed by search when the mode is Full or Unknown.
    /// </summary>
    public class ConsoleStartupStrategy : IStrategy
    {
        private readonly ConsoleStartupArguments _arguments;
        private readonly DatasetService datasetService;
        private readonly DbConnectionSetupService dbConnectionSetupService;
        /// <summary>
        /// Each table service is bound to one table name when the strategy is constructed.
        /// </summary>
        private readonly LddcDbTableService lddcListItemTableService;
        private readonly LddcDbTableService lddcPoliciesColumnsTableService;
        private readonly LddcDbTableService lddcPoliciesTableService;
        private readonly IStatusDisplayService statusDisplayService;

        public ConsoleStartupStrategy(IStatusDisplayService statusDisplayService, ConsoleStartupArguments arguments)
        {
            this.statusDisplayService = statusDisplayService;

            _arguments = arguments;

            // All services report through the same display service. The connection setup service
            // also supplies the helper closed in the finally block.
            dbConnectionSetupService = new DbConnectionSetupService(this.statusDisplayService);
            lddcPoliciesTableService = new LddcDbTableService("lddc_policies", statusDisplayService);
            lddcPoliciesColumnsTableService = new LddcDbTableService("lddc_policies_columns", statusDisplayService);
            lddcListItemTableService = new LddcDbTableService("lddc_list_item", statusDisplayService);
            datasetService = new DatasetService(statusDisplayService);
        }

        public void Execute()
        {
            try
            {
                if (string.IsNullOrEmpty(_arguments.ConnectionString))
                {
                    // A missing /CNC stops the run here, before any connection attempt, and the
                    // catch below prints the message.
                    throw new ArgumentNullException(_arguments.ConnectionString, "Connection string was not found.");
                }

                dbConnectionSetupService.SetupConnection(_arguments.ConnectionString);

                // Column definitions are loaded in every mode, before any table or search step.
                InitializeTableColumns();

                // For Full and Unknown, preparation runs before the search, so the tables the
                // search requires exist by then. RefreshLists runs neither of these steps.
                if (_arguments.Mode == ConsoleMode.Full || _arguments.Mode == ConsoleMode.Unknown || _arguments.Mode == ConsoleMode.Preparation)
                {
                    PrepareTables();
                }

                if (_arguments.Mode == ConsoleMode.RefreshLists)
                {
                    RefreshListsItems();
                }

                if (_arguments.Mode == ConsoleMode.Full || _arguments.Mode == ConsoleMode.Unknown || _arguments.Mode == ConsoleMode.TestCase)
                {
                    // List filters are loaded only when a search follows.
                    InitializeListFilters();

                    SearchTestCases();
                }
            }
            catch (Exception ex)
            {
                // Errors are reported as a message and as the exit code. When not run from a
                // pipeline, the console waits for a key so the message stays readable.
                Console.WriteLine(ex.Message);
                // Main returns this value as the process exit code.
                Environment.ExitCode = 1;

                if (!_arguments.FromPipeline)
                {
                    Console.WriteLine();
                    Console.Write("Press any key to close the program... ");
                    Console.ReadKey();
                }
            }
            finally
            {
                dbConnectionSetupService.ConnectionHelper.Close();
            }
        }

        /// <summary>
        /// Unlike PrepareTables, this refreshes the records even when the table already exists; a
        /// missing table is created first.
        /// </summary>
        private void RefreshListsItems()
        {
            if (!lddcListItemTableService.Exists())
            {
                statusDisplayService.DisplayStatusMessage("lddc_list_item does not exists, creating the table...");

                lddcListItemTableService.Create();
            }

            lddcListItemTableService.UpdateTableRecords();
        }

        private void InitializeTableColumns()
        {
            statusDisplayService.DisplayStatusMessage("Initializing table column collection...");

            // The simulation is stopped in finally, so a failing Initialize does not leave it
            // running.
            statusDisplayService.StartDisplayingProgressSimulation(200);

            try
            {
                HTableColumn.Initialize();
            }
            finally
            {
                statusDisplayService.StopDisplayingProgressSimulation();
            }
        }

        private void InitializeListFilters()
        {
            statusDisplayService.DisplayStatusMessage("Initializing list filter collection...");

            statusDisplayService.StartDisplayingProgressSimulation(200);

            try
            {
                HList.Initialize();
            }
            finally
            {
                statusDisplayService.StopDisplayingProgressSimulation();
            }
        }

        /// <summary>
        /// Each table is created and filled only when it is missing, and existing tables are left
        /// untouched. The tables are handled in the order list items, column definitions, policies.
        /// </summary>
        private void PrepareTables()
        {
            if (!lddcListItemTableService.Exists())
            {
                lddcListItemTableService.Create();

                lddcListItemTableService.UpdateTableRecords();
            }

            if (!lddcPoliciesColumnsTableService.Exists())
            {
                lddcPoliciesColumnsTableService.Create();

                lddcPoliciesColumnsTableService.UpdateTableRecords();
            }

            if (!lddcPoliciesTableService.Exists())
            {
                lddcPoliciesTableService.Create();

                lddcPoliciesTableService.UpdateTableRecords();
            }

            statusDisplayService.DisplayStatusMessage("Preparation procedure completed!");
        }

        private void SearchTestCases()
        {
            // A TestCase-mode run on a database that was never prepared fails here with "Not all
            // tables found."
            if (!lddcPoliciesColumnsTableService.Exists() || !lddcPoliciesTableService.Exists() ||
                !lddcListItemTableService.Exists())
            {
                throw new EntryPointNotFoundException("Not all tables found.");
            }

            // Without /DS, the default dataset is used.
            if (string.IsNullOrEmpty(_arguments.DatasetPath))
            {
                datasetService.LoadDefaultDataset();
            }
            else
            {
                datasetService.LoadDataset(_arguments.DatasetPath);
            }

            // The test-case values are refreshed after the dataset loads and before the search.
            HTestCase.Refresh();

            datasetService.FindTestCases();

            datasetService.PrintTestCases();

            statusDisplayService.DisplayStatusMessage("Test case procedure completed!");
        }
    }
}
