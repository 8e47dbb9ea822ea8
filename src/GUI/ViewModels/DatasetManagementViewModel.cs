/*
 * Drives the dataset actions of the GUI: loading a dataset from an XML file, finding test cases
 * and saving them to CSV, and opening the dataset editor for a new or the current dataset. Long
 * work runs in a thread-pool task through DatasetService while shared controls are requested
 * disabled, and a finally block requests them re-enabled after both success and failure. The
 * service holds the dataset that the edit command later hands to the editor.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using LDDC.GUI.Commands;
using LDDC.GUI.Commands.Interfaces;
using LDDC.GUI.Views.EditDataset;
using LDDC.Services;
using LDDC.Services.Interfaces;
using Microsoft.Win32;

namespace LDDC.GUI.ViewModels
{
    public class DatasetManagementViewModel : ViewModelBase
    {
        private readonly DatasetService datasetService;
        private readonly IStatusDisplayService statusDisplayService;

        private EditDatasetView editDatasetView;
        private bool datasetLoaded;
        private string datasetFileName;

        public DatasetManagementViewModel(IStatusDisplayService statusDisplayService)
        {
            datasetService = new DatasetService(statusDisplayService);
            this.statusDisplayService = statusDisplayService;

            datasetFileName = "emtpy";

            FindTestCasesCommand = new AsyncCommand(FindTestCasesAsync);
            LoadDatasetCommand = new AsyncCommand(LoadDatasetAsync);
            // Both editor commands share one method; the flag picks between editing the service's
            // current dataset and starting an empty one.
            EditDatasetCommand = new ProcedureCommand(() => OpenEditDatasetWindow(true));
            CreateDatasetCommand = new ProcedureCommand(() => OpenEditDatasetWindow(false));
        }

        public bool DatasetLoaded
        {
            get => datasetLoaded;
            set
            {
                var valChanged = datasetLoaded != value;
                datasetLoaded = value;
                if (valChanged)
                    OnPropertyChanged();
            }
        }

        public string DatasetFileName
        {
            get => datasetFileName;
            private set
            {
                var valChanged = datasetFileName != value;
                datasetFileName = value;
                if (valChanged)
                    OnPropertyChanged();
            }
        }

        public IAsyncCommand FindTestCasesCommand { get; private set; }

        public IAsyncCommand LoadDatasetCommand { get; private set; }

        public ICommand EditDatasetCommand { get; private set; }

        public ICommand CreateDatasetCommand { get; private set; }

        private async Task LoadDatasetAsync()
        {
            var ofd = new OpenFileDialog
            {
                Title = "Choose Dataset",
                Filter = "XML files (*.xml)|*.xml"
            };

            // Returning here, before controls are disabled, means a cancelled dialog leaves
            // nothing to re-enable.
            if ((bool)!ofd.ShowDialog())
                return;

            RequestGlobalControlsAvailability(false);

            try
            {
                // Task.Run keeps the load off the UI thread; the lines after await resume in the
                // calling context, where the bound properties are set.
                await Task.Run(() => datasetService.LoadDataset(ofd.FileName));

                DatasetLoaded = true;
                // SafeFileName is the name without its directory, so C:\data\set.xml shows as
                // set.xml.
                DatasetFileName = ofd.SafeFileName;

                statusDisplayService.DisplayStatusMessage("Completed!");
            }
            catch (Exception ex)
            {
                // A failed load marks no dataset as loaded, even if an earlier load had succeeded.
                DatasetLoaded = false;
                ShowExceptionMessageBox(ex);
            }
            finally
            {
                RequestGlobalControlsAvailability(true);
            }
        }

        private async Task FindTestCasesAsync()
        {
            if (!IsConnectionEstablished)
            {
                ShowNotConnectedMessageBox();
                return;
            }

            RequestGlobalControlsAvailability(false);

            try
            {
                // Test cases are computed before the save dialog opens; cancelling the dialog
                // skips writing but still reports Completed.
                await Task.Run(datasetService.FindTestCases);

                var sfd = new SaveFileDialog
                {
                    Title = "Save result",
                    Filter = "CSV files (*.csv)|*.csv"
                };

                if ((bool)sfd.ShowDialog())
                {
                    await Task.Run(() => datasetService.PrintTestCases(sfd.FileName));
                }

                statusDisplayService.DisplayStatusMessage("Completed!");
            }
            catch (Exception ex)
            {
                ShowExceptionMessageBox(ex);
            }
            finally
            {
                RequestGlobalControlsAvailability(true);
            }
        }

        private void OpenEditDatasetWindow(bool isEditing)
        {
            if (!IsConnectionEstablished)
            {
                ShowNotConnectedMessageBox();
                return;
            }

            // Editing passes the Dataset the service currently holds; creating uses the
            // parameterless constructor.
            editDatasetView = isEditing
                ? new EditDatasetView(datasetService.Dataset)
                : new EditDatasetView();

            // ShowDialog blocks this command until the editor window closes.
            editDatasetView.ShowDialog();
        }
    }
}
