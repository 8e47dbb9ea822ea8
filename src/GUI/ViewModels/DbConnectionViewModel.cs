/*
 * Drives the database connection panel. It keeps a menu of saved connections, connects to the
 * chosen one on a background task, and exposes a status text, a status brush and an export dump
 * date for binding. Connection names come from DbConnectionSetupService, which also stores the
 * connections added or edited through DbConnectionEditView dialogs. Each connection menu item
 * carries its own command that calls Connect with that item's name, so the menu has to be rebuilt
 * whenever a name changes. While a connection is being attempted, global controls are disabled
 * through RequestGlobalControlsAvailability, and they are re-enabled when the attempt ends,
 * whatever its outcome.
 */
using LDDC.GUI.Commands;
using LDDC.GUI.Commands.Interfaces;
using LDDC.GUI.Extensions;
using LDDC.GUI.Services;
using LDDC.GUI.Views;
using LDDC.Helpers;
using LDDC.Services;
using LDDC.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LDDC.GUI.ViewModels
{
    public class DbConnectionViewModel : ViewModelBase
    {
        /// <summary>
        /// Built once and reused as the first entry each time the connection menu is rebuilt.
        /// </summary>
        private MenuItem addConnectionMenuItem;
        private ObservableCollection<Control> connectionsMenuItems;
        private Brush dumpExportDateStatusBrush;
        private string exportDumpDate;
        private bool isConnectionSet;
        private string status;
        private Brush statusBrush;
        private readonly DbConnectionSetupService _connectionSetupService;
        private readonly IStatusDisplayService _statusDisplayService;
        /// <summary>
        /// Name last passed to Connect, or the new name after a rename; EditConnection loads and
        /// updates the connection stored under this name.
        /// </summary>
        private string selectedConnectionName;

        public MenuItem AddConnectionMenuItem
        {
            get
            {
                return addConnectionMenuItem;
            }
            private set
            {
                addConnectionMenuItem = value;
                OnPropertyChanged(nameof(AddConnectionMenuItem));
            }
        }

        public ObservableCollection<Control> ConnectionsMenuItems
        {
            get
            {
                return connectionsMenuItems;
            }
            private set
            {
                connectionsMenuItems = value;
                OnPropertyChanged(nameof(ConnectionsMenuItems));
            }
        }

        public Brush DumpExportDateStatusBrush
        {
            get
            {
                return dumpExportDateStatusBrush;
            }
            private set
            {
                Brush prevBrush = dumpExportDateStatusBrush;
                dumpExportDateStatusBrush = value;

                // Brushes compare by reference here, so assigning the same brush instance again
                // raises no notification; the fixed brush fields below make repeated state changes
                // cheap.
                if (prevBrush != value)
                {
                    OnPropertyChanged(nameof(DumpExportDateStatusBrush));
                }
            }
        }

        public string ExportDumpDate
        {
            get
            {
                return exportDumpDate;
            }
            private set
            {
                string prevDate = exportDumpDate;
                exportDumpDate = value;

                if (prevDate != value)
                {
                    OnPropertyChanged(nameof(ExportDumpDate));
                }
            }
        }

        public bool IsConnectionSet
        {
            get
            {
                return isConnectionSet;
            }
            private set
            {
                bool prevIsConnectionSet = isConnectionSet;
                isConnectionSet = value;

                if (prevIsConnectionSet != value)
                {
                    OnPropertyChanged(nameof(IsConnectionSet));
                }
            }
        }

        public string Status
        {
            get
            {
                return status;
            }
            private set
            {
                string prevStatus = status;
                status = value;

                if (prevStatus != value)
                {
                    OnPropertyChanged(nameof(Status));
                }
            }
        }

        public Brush StatusBrush
        {
            get
            {
                return statusBrush;
            }
            private set
            {
                Brush prevBrush = statusBrush;
                statusBrush = value;

                if (prevBrush != value)
                {
                    OnPropertyChanged(nameof(StatusBrush));
                }
            }
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the commands (AddCommand in
        /// particular, which the add menu item binds to) and the disconnected display exist before
        /// the menu is built from the service's stored names.
        /// </summary>
        public DbConnectionViewModel(IStatusDisplayService statusDisplayService)
                                  : this()
        {
            _statusDisplayService = statusDisplayService;
            _connectionSetupService = new DbConnectionSetupService(statusDisplayService);
            InitializeConnectionsMenuItems();
        }

        /// <summary>
        /// Field initializers run before either constructor body, so these brushes are ready when
        /// InitializeUIElements applies the disconnected state.
        /// </summary>
        readonly string disconnectedText = "Disconnected";
        readonly SolidColorBrush greenBrush = new SolidColorBrush(Color.FromRgb(31, 239, 52));
        readonly SolidColorBrush orangeBrush = new SolidColorBrush(Color.FromRgb(247, 176, 10));
        readonly SolidColorBrush redBrush = new SolidColorBrush(Color.FromRgb(234, 21, 21));

        public DbConnectionViewModel()
        {
            // This command passes an empty name; named connections are reached through the
            // per-item commands built in InitializeConnectionsMenuItems.
            ConnectCommand = new AsyncCommand(() => Connect(string.Empty));
            EditCommand = new ProcedureCommand(EditConnection);
            AddCommand = new ProcedureCommand(AddConnection);
            InitializeUIElements();
        }

        public IAsyncCommand ConnectCommand { get; }
        public ICommand EditCommand { get; }
        public ICommand AddCommand { get; }


        #region Connection to DB

        /// <summary>
        /// Shows the attempt as in progress (status text set to the name, orange brush), runs the
        /// service setup on a thread-pool task, then loads the dump date and filter lists.
        /// connected becomes true only after setup returns, and the catch clears it. A failure in
        /// setup or in either follow-up step therefore ends in the disconnected display, and the
        /// finally block always restores the global controls.
        /// </summary>
        async Task Connect(string connectionName)
        {
            bool connected = false;
            RequestGlobalControlsAvailability(false);
            try
            {
                selectedConnectionName = connectionName;
                Status = connectionName;
                IsConnectionSet = true;
                SetConnectingUIState();
                // Task.Run keeps the blocking setup off the UI thread; the await resumes on the UI
                // context, so the property setters below can update bound elements.
                await Task.Run(() => _connectionSetupService.SetupConnectionByName(connectionName));
                connected = true;

                UpdateExportDumpDate();
                InitializeFilterListCollection();
            }
            catch (Exception e)
            {
                connected = false;
                MessageBox.Show(e.Message);
            }
            finally
            {
                if (connected)
                {
                    SetConnectedUIState();
                }
                else
                {
                    SetDisconnectedUIState();
                }
                RequestGlobalControlsAvailability(true);
            }
        }

        #endregion
        #region Edit & Change

        /// <summary>
        /// Opens the edit dialog prefilled with the stored connection string for
        /// selectedConnectionName; only a dialog result of true saves. The update is keyed by the
        /// old name and receives the new one, so a rename also moves the stored entry.
        /// </summary>
        void EditConnection()
        {
            var connectionStringValue = _connectionSetupService.GetSafeConnectionStringValueByName(selectedConnectionName);
            var view = new DbConnectionEditView();
            var viewModel = new DbConnectionEditViewModel(selectedConnectionName, connectionStringValue);
            view.DataContext = viewModel;

            if (view.ShowDialog() != true)
            {
                return;
            }

            try
            {
                string newConnectionName = viewModel.ConnectionName;
                string newConnectionStringValue = viewModel.GetConnectionString();

                _connectionSetupService.UpdateConnectionStringValueByName(selectedConnectionName, newConnectionName, newConnectionStringValue);

                // Menu items capture their name inside their command, so after a rename the whole
                // menu is rebuilt to connect under the new name.
                if (selectedConnectionName != newConnectionName)
                {
                    selectedConnectionName = newConnectionName;
                    Status = newConnectionName;
                    InitializeConnectionsMenuItems();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Unlike EditConnection, a successful add appends one menu item instead of rebuilding the
        /// list, since no existing item's name changes.
        /// </summary>
        void AddConnection()
        {
            var view = new DbConnectionEditView();
            var viewModel = new DbConnectionEditViewModel();
            view.DataContext = viewModel;

            if (view.ShowDialog() != true)
            {
                return;
            }

            try
            {
                string newConnectionName = viewModel.ConnectionName;
                string newConnectionStringValue = viewModel.GetConnectionString();

                // The service stores the entry first; if it throws, no menu item is added and the
                // message is shown instead.
                _connectionSetupService.AddConnectionString(newConnectionName, newConnectionStringValue);
                ConnectionsMenuItems.Add(new MenuItem()
                {
                    Header = newConnectionName,
                    Command = new AsyncCommand(() => Connect(newConnectionName))
                });
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        #endregion
        #region Initialization

        /// <summary>
        /// The guard keeps a single instance, so repeated rebuilds after renames reuse the same
        /// item and its icon.
        /// </summary>
        void InitializeAddConnectionMenuItem()
        {
            if (AddConnectionMenuItem != null)
            {
                return;
            }

            AddConnectionMenuItem = new MenuItem()
            {
                Header = "Add Connection",
                Command = AddCommand,
                Icon = new Image()
                {
                    Source = new BitmapImage(new Uri("/Resources/Icons/add.ico", UriKind.Relative)),
                    Width = 15
                }
            };
        }

        void InitializeConnectionsMenuItems()
        {
            InitializeAddConnectionMenuItem();

            // Menu layout: the add item, a separator, then one item per stored name; with names
            // "A" and "B" the collection holds four controls.
            List<Control> menuItems = new List<Control>()
            {
                AddConnectionMenuItem,
                new Separator()
            };

            // Each foreach iteration has its own connectionName variable, so every lambda captures
            // the name of its own item rather than the last one.
            foreach (string connectionName in _connectionSetupService.GetAllConnectionNames())
            {
                menuItems.Add(new MenuItem()
                {
                    Header = connectionName,
                    Command = new AsyncCommand(() => Connect(connectionName))
                });
            }

            // Replacing the collection goes through the setter, which always raises
            // ConnectionsMenuItems so the bound menu picks up the new list.
            ConnectionsMenuItems = new ObservableCollection<Control>(menuItems);
        }

        void InitializeFilterListCollection()
        {
            HList.Initialize();
        }

        void InitializeUIElements()
        {
            Status = disconnectedText;
            SetDisconnectedUIState();
        }

        #endregion
        #region UI presentation

        void SetConnectedUIState()
        {
            StatusBrush = greenBrush;
        }

        void SetConnectingUIState()
        {
            StatusBrush = orangeBrush;
        }

        /// <summary>
        /// Also resets the dump date display, so a failed connect does not leave the date from an
        /// earlier connection visible.
        /// </summary>
        void SetDisconnectedUIState()
        {
            StatusBrush = redBrush;
            ExportDumpDate = "-";
            DumpExportDateStatusBrush = redBrush;
        }

        /// <summary>
        /// A known date is shown as day/month/four-digit year separated by slashes, echoed to the
        /// status service and paired with the green brush. A missing date shows a fixed text with
        /// the orange brush.
        /// </summary>
        void UpdateExportDumpDate()
        {
            DateTime? dumpDate = _connectionSetupService.GetExportDumpDate();
            ExportDumpDate = dumpDate != null ? ((DateTime)dumpDate).ToString("dd/MM/yyyy") : string.Empty;

            if (dumpDate != null)
            {
                DumpExportDateStatusBrush = greenBrush;
                _statusDisplayService.DisplayStatusMessage($"Export dump date: {ExportDumpDate}");
            }
            else
            {
                ExportDumpDate = "No Export Dump date";
                DumpExportDateStatusBrush = orangeBrush;
            }
        }

        #endregion
    }
}
