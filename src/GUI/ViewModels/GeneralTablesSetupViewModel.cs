/*
 * Runs maintenance actions on the connected database: reloading the policies table, reloading list
 * items and clearing test cases. Each command first checks the shared connection and shows a
 * message if it is missing. It then disables global controls, runs the work on a thread-pool task,
 * and either reports success or shows the exception. Controls are re-enabled in a finally block,
 * so a failed step never leaves the window locked.
 */
using LDDC.GUI.Commands;
using LDDC.GUI.Commands.Interfaces;
using LDDC.Helpers;
using LDDC.Services;
using LDDC.Services.Interfaces;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace LDDC.GUI.ViewModels
{
    public class GeneralTablesSetupViewModel : ViewModelBase
    {
        public IAsyncCommand RefreshDatabaseCommand { get; set; }
        public IAsyncCommand ClearTestCasesCommand { get; set; }
        public IAsyncCommand RefreshListsCommand { get; set; }

        private readonly LddcDbTableService lddcPoliciesTableService;
        private readonly LddcDbTableService lddcListItemsTableService;
        private readonly IStatusDisplayService statusDisplayService;

        public GeneralTablesSetupViewModel(IStatusDisplayService statusDisplayService)
        {
            this.statusDisplayService = statusDisplayService;
            // Each service is bound to the single table name given here.
            lddcPoliciesTableService = new LddcDbTableService("lddc_policies", statusDisplayService);
            lddcListItemsTableService = new LddcDbTableService("lddc_list_item", statusDisplayService);
            RefreshDatabaseCommand = new AsyncCommand(RefreshPoliciesLddcTable);
            ClearTestCasesCommand = new AsyncCommand(ClearTestCases);
            RefreshListsCommand = new AsyncCommand(RefreshLddcListItemTable);
        }

        #region Database related operations

        /// <summary>
        /// Truncate and reload run as two awaited tasks in sequence, so the reload starts only
        /// after truncation finishes. If truncation throws, the reload is skipped and the exception
        /// is shown.
        /// </summary>
        private async Task RefreshPoliciesLddcTable()
        {
            if (!IsConnectionEstablished)
            {
                ShowNotConnectedMessageBox();
                return;
            }

            RequestGlobalControlsAvailability(false);
            try
            {
                await Task.Run(lddcPoliciesTableService.TruncateTable);
                await Task.Run(lddcPoliciesTableService.UpdateTableRecords);
                statusDisplayService.DisplayStatusMessage("Refresh completed!");
            }
            catch (Exception e)
            {
                ShowExceptionMessageBox(e);
            }
            finally
            {
                RequestGlobalControlsAvailability(true);
            }
        }

        private async Task ClearTestCases()
        {
            if (!IsConnectionEstablished)
            {
                ShowNotConnectedMessageBox();
                return;
            }

            RequestGlobalControlsAvailability(false);
            // Only this command drives the progress simulation; stopping it in the finally block
            // ends it after a failure too.
            statusDisplayService.StartDisplayingProgressSimulation(50);

            try
            {
                statusDisplayService.DisplayStatusMessage("Clearing test cases...");
                await Task.Run(HTestCase.Refresh);
                statusDisplayService.DisplayStatusMessage("Test cases cleared!");
            }
            catch (Exception e)
            {
                ShowExceptionMessageBox(e);
            }
            finally
            {
                RequestGlobalControlsAvailability(true);
                statusDisplayService.StopDisplayingProgressSimulation();
            }
        }

        /// <summary>
        /// Unlike the policies refresh, this updates records without truncating the table first.
        /// </summary>
        private async Task RefreshLddcListItemTable()
        {
            if (!IsConnectionEstablished)
            {
                ShowNotConnectedMessageBox();
                return;
            }

            RequestGlobalControlsAvailability(false);
            try
            {
                await Task.Run(lddcListItemsTableService.UpdateTableRecords);
                statusDisplayService.DisplayStatusMessage("Refresh completed!");
            }
            catch (Exception e)
            {
                ShowExceptionMessageBox(e);
            }
            finally
            {
                RequestGlobalControlsAvailability(true);
            }
        }

        #endregion

    }
}
