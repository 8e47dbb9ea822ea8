/*
 * Wraps the dataset operations of HDataset with user feedback from an IStatusDisplayService. The
 * load and print methods show a message, run the progress simulation during the call, and always
 * stop the simulation in finally. Load failures also set an error status and are rethrown
 * unchanged. FindTestCases reports real per-item progress instead. The parameterless
 * PrintTestCases builds a timestamped CSV path and delegates to the overload that takes a file
 * name.
 */
using System;
using System.IO;
using System.Linq;
using LDDC.Helpers;
using LDDC.Services.Interfaces;
using LDDC.Types;

namespace LDDC.Services
{
    public class DatasetService
    {
        #region FIELDS
        private readonly IStatusDisplayService statusDisplayService;

        /// <summary>
        /// One HDataset per service instance; the load methods replace its content, and Dataset and
        /// FindTestCases read it.
        /// </summary>
        private readonly HDataset hDataset;
        #endregion

        #region CONSTRUCTORS
        public DatasetService(IStatusDisplayService statusDisplayService)
        {
            this.statusDisplayService = statusDisplayService;

            hDataset = new HDataset();
        }
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Only null counts as not loaded; an empty collection still reports true.
        /// </summary>
        public bool TestCasesLoaded => (hDataset.Dataset.TestCases != null);
        public Dataset Dataset => hDataset.Dataset;
        #endregion

        #region METHODS
        public void LoadDefaultDataset()
        {
            statusDisplayService.DisplayStatusMessage("Loading DEFAULT dataset...");
            statusDisplayService.StartDisplayingProgressSimulation(200);

            try
            {
                hDataset.LoadDefaultDataset();
            }
            catch (Exception)
            {
                statusDisplayService.DisplayStatusMessage(string.Empty);
                statusDisplayService.DisplayStatusMessage("Exception occured!");
                // The bare throw keeps the original stack trace for the caller, and finally still
                // stops the simulation.
                throw;
            }
            finally
            {
                statusDisplayService.StopDisplayingProgressSimulation();
            }
        }
        public void LoadDataset(string filePath)
        {
            statusDisplayService.DisplayStatusMessage($"Loading dataset - '{filePath}'");
            statusDisplayService.StartDisplayingProgressSimulation(200);

            try
            {
                hDataset.LoadDataset(filePath);
            }
            catch (Exception)
            {
                statusDisplayService.DisplayStatusMessage(string.Empty);
                statusDisplayService.DisplayStatusMessage("Exception occured!");
                throw;
            }
            finally
            {
                statusDisplayService.StopDisplayingProgressSimulation();
            }
        }
        public void FindTestCases()
        {
            var dataset = hDataset.Dataset;

            // Throws only when both collections are null or empty; a single non-empty collection
            // is enough to continue.
            if ((dataset.TestCases == null || !dataset.TestCases.Any()) && (dataset.SpecificPolicyNumbers == null || !dataset.SpecificPolicyNumbers.Any()))
            {
                throw new InvalidOperationException("Test cases & Specific policies collections are empty!");
            }

            // Ordering runs before the combined list is taken, so the list comes from the already
            // ordered test cases.
            dataset.OrderTestCasesByFilters();
            var allTestCases = dataset.GetCombinedTestCasesList();

            for (int i = 0; i < allTestCases.Count; i++)
            {
                // Progress is reported before each Find call, so with 4 test cases it shows 25%
                // while the first runs and 100% while the last runs.
                statusDisplayService.DisplayPercentageProgress(
                    "Finding test cases",
                    i + 1,
                    allTestCases.Count);

                HTestCase.Find(allTestCases[i]);
            }
        }
        public void PrintTestCases()
        {
            // The time is written with hyphens instead of colons because colons are not allowed in
            // Windows file names.
            var defaultFileName = $"Default test cases results {DateTime.Now:dd-MM-yyyy HH-mm-ss}.csv";
            // The report is written next to the application's executable, not to the current
            // working directory.
            string fullDefaultFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, defaultFileName);

            PrintTestCases(fullDefaultFileName);
        }
        public void PrintTestCases(string fileName)
        {
            statusDisplayService.DisplayStatusMessage("Printing result report...");
            statusDisplayService.StartDisplayingProgressSimulation(200);

            // No catch here, so errors reach the caller unchanged while the simulation is still
            // stopped.
            try
            {
                hDataset.PrintTestCases(fileName);
            }
            finally
            {
                statusDisplayService.StopDisplayingProgressSimulation();
            }
        }
        #endregion
    }
}
