/*
 * Builds the shared progress view model, a status service over it, and four feature view models,
 * three of which receive that service, then wires a relay for control availability. When any child
 * raises GlobalControlsAvailabilityRequested, ControlsAvailabilityRequested runs and invokes the
 * private event, which calls GlobalControlsAvailabilityChanged on all four children, the requester
 * included. The constructor must build the children before subscribing, because the subscriptions
 * dereference the child fields.
 */
using LDDC.GUI.Delegates;
using LDDC.GUI.Services;
using LDDC.GUI.ViewModels.Misc;
using LDDC.Helpers;
using LDDC.Services;
using LDDC.Services.Interfaces;

namespace LDDC.GUI.ViewModels
{
    public class AppViewModel : ViewModelBase
    {
        private IStatusDisplayService statusDisplayService;

        private DbConnectionViewModel vmDbConnection;
        private AppProgressViewModel vmAppProgress;
        private GeneralTablesSetupViewModel vmGeneralTablesSetup;
        private DatasetManagementViewModel vmDatasetManagement;
        private MiscFunctionsViewModel vmMiscFunctions;

        /// <summary>
        /// Holds each child's GlobalControlsAvailabilityChanged handler once subscriptions are
        /// made; until then it stays empty, so relaying does nothing.
        /// </summary>
        private event GlobalControlsAvailabilityChanged GlobalAvailabilityChangedEventHandler;

        public AppViewModel()
        {
            // Runs before any view model is created, so the children are built only after
            // HTableColumn.Initialize has completed.
            InitializeStaticCollections();

            // ORDER MATTERS
            InitializeViewModels();
            InitializeEventSubscriptions();
        }

        public DbConnectionViewModel VmDbConnection
        {
            get => vmDbConnection;
            set
            {
                vmDbConnection = value;
                OnPropertyChanged();
            }
        }

        public AppProgressViewModel VmAppProgress
        {
            get => vmAppProgress;
            set
            {
                vmAppProgress = value;
                OnPropertyChanged();
            }
        }

        public GeneralTablesSetupViewModel VmGeneralTablesSetup
        {
            get => vmGeneralTablesSetup;
            set
            {
                vmGeneralTablesSetup = value;
                OnPropertyChanged();
            }
        }

        public DatasetManagementViewModel VmDatasetManagement
        {
            get => vmDatasetManagement;
            set
            {
                vmDatasetManagement = value;
                OnPropertyChanged();
            }
        }

        public MiscFunctionsViewModel VmMiscFunctions
        {
            get => vmMiscFunctions;
            set
            {
                vmMiscFunctions = value;
                OnPropertyChanged();
            }
        }

        private void ControlsAvailabilityRequested(bool enabled)
        {
            // The null-conditional call makes a request that arrives before any subscription a
            // no-op.
            GlobalAvailabilityChangedEventHandler?.Invoke(enabled);
        }

        private void InitializeViewModels()
        {
            // Created first because the status service below wraps this instance; messages from
            // the other view models reach the progress and status bars through it.
            VmAppProgress = new AppProgressViewModel();

            statusDisplayService = new GuiStatusDisplayService(VmAppProgress);

            VmDbConnection = new DbConnectionViewModel(statusDisplayService);
            VmGeneralTablesSetup = new GeneralTablesSetupViewModel(statusDisplayService);
            VmDatasetManagement = new DatasetManagementViewModel(statusDisplayService);
            // Unlike the other three, this one is built without the status service.
            VmMiscFunctions = new MiscFunctionsViewModel();
        }

        private void InitializeEventSubscriptions()
        {
            SubscribeControlsAvailabilityChangeEvents();
        }

        private void SubscribeControlsAvailabilityChangeEvents()
        {
            // Requests from every child come in here, and each change goes back out to all
            // children below.
            vmDbConnection.GlobalControlsAvailabilityRequested += ControlsAvailabilityRequested;
            vmGeneralTablesSetup.GlobalControlsAvailabilityRequested += ControlsAvailabilityRequested;
            vmDatasetManagement.GlobalControlsAvailabilityRequested += ControlsAvailabilityRequested;
            vmMiscFunctions.GlobalControlsAvailabilityRequested += ControlsAvailabilityRequested;

            GlobalAvailabilityChangedEventHandler += vmDbConnection.GlobalControlsAvailabilityChanged;
            GlobalAvailabilityChangedEventHandler += vmGeneralTablesSetup.GlobalControlsAvailabilityChanged;
            GlobalAvailabilityChangedEventHandler += vmDatasetManagement.GlobalControlsAvailabilityChanged;
            GlobalAvailabilityChangedEventHandler += vmMiscFunctions.GlobalControlsAvailabilityChanged;
        }

        private void InitializeStaticCollections()
        {
            HTableColumn.Initialize();
        }
    }
}
