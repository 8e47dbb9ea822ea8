/*
 * Backs the policy search dialog. A grid shows a single test case whose filter values the user
 * fills in, and the search returns matching policy numbers into a list the user can copy from.
 * Filter columns are added and removed through DatasetFilterOptionsViewModel, whose events keep
 * the test case's filter entries in step with the displayed columns and refresh SearchAllowed. The
 * search uses its own status service tied to VmSearchProgress, so its messages go to this dialog's
 * progress display. Grid columns for Id and Threshold are added by the Loaded command, after the
 * constructor has wired the data.
 */
using LDDC.GUI.Commands;
using LDDC.GUI.Models;
using LDDC.GUI.Services;
using LDDC.Helpers;
using LDDC.Services;
using LDDC.Services.Interfaces;
using LDDC.Types;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LDDC.GUI.Extensions;
using LDDC.GUI.ViewModels.EditDataset;

namespace LDDC.GUI.ViewModels.Misc
{
    public class SearchPoliciesViewModel : ViewModelBase
    {
        private readonly DataGrid _dataGrid;

        private readonly PolicySearchService _policySearchService;
        private readonly IStatusDisplayService _searchStatusDisplayService;

        /// <summary>
        /// The same collection instance is handed to DatasetFilterOptionsViewModel;
        /// SynchronizeTestCaseFilters reads it to learn which columns are shown.
        /// </summary>
        private readonly ICollection<TestCaseFilterColumn> filterColumnsToDisplay;
        private ICollection<TestCaseFilterColumn> availableFilterColumns;
        private IEnumerable<string> foundPolicyNumbers;
        /// <summary>
        /// Holds a deferred Cast over the list view's live SelectedItems, so it reflects the
        /// selection at the moment it is enumerated.
        /// </summary>
        private IEnumerable<string> selectedPolicyNumbers;

        /// <summary>
        /// Has no backing field, so the filter event handlers raise its change notification by
        /// name.
        /// </summary>
        public bool SearchAllowed
        {
            get
            {
                return VmDatasetFilterOptions.AnyFilters;
            }
        }

        public DatasetFilterOptionsViewModel VmDatasetFilterOptions { get; private set; }
        public AppProgressViewModel VmSearchProgress { get; }

        #region Collections

        public ObservableCollection<TestCaseModel> TestCases { get; private set; }

        public IEnumerable<string> FoundPolicyNumbers
        {
            get
            {
                return foundPolicyNumbers;
            }
            set
            {
                foundPolicyNumbers = value;
                OnPropertyChanged(nameof(FoundPolicyNumbers));
            }
        }

        #endregion

        #region Commands

        public ICommand LoadedCommand { get; }
        public ICommand SearchCommand { get; }
        public ICommand CopySelectedCommand { get; }
        public ICommand CopyAllCommand { get; }
        public ICommand SearchListSelectionChangedCommand { get; }

        public ICommand ClosingCommand { get; }

        #endregion

        public SearchPoliciesViewModel(DataGrid dataGrid)
        {
            // The grid edits exactly one test case, and the search and filter sync methods rely on
            // First() finding it; its goal starts at 1.
            TestCases = new ObservableCollection<TestCaseModel>()
            {
                new TestCaseModel()
                {
                    NumberGoal = 1,
                    Filters = new TestCaseFilterCollection()
                }
            };

            _dataGrid = dataGrid;
            _dataGrid.ItemsSource = TestCases;

            VmSearchProgress = new AppProgressViewModel();

            _searchStatusDisplayService = new GuiStatusDisplayService(VmSearchProgress);
            _policySearchService = new PolicySearchService(_searchStatusDisplayService);

            filterColumnsToDisplay = new List<TestCaseFilterColumn>();

            LoadedCommand = new ProcedureCommand(InitializeColumns);
            SearchCommand = new ProcedureCommand(SearchPolicies);
            CopySelectedCommand = new ProcedureCommand(CopySelectedPolicyNumbers);
            CopyAllCommand = new ProcedureCommand(CopyAllPolicyNumbers);
            SearchListSelectionChangedCommand = new ProcedureCommand<SelectionChangedEventArgs>(OnSearchListSelectionChanged);
            ClosingCommand = new ProcedureCommand(OnClosing);

            InitializeAvailableFilterColumns();
            InitializeDatasetFilterOptions();
        }

        private void SearchPolicies()
        {
            try
            {
                RequestGlobalControlsAvailability(false);

                var testCaseModel = TestCases.First();
                // Converts the bound model into the service's TestCase, turning each filter value
                // into a string; the search then runs synchronously on the calling thread.
                var dataTestCase = new TestCase
                {
                    Id = testCaseModel.Id,
                    Number = testCaseModel.NumberGoal,
                    Filters = (from fm in testCaseModel.Filters
                               select new TestCaseFilter()
                               {
                                   Name = fm.Name,
                                   Value = fm.Value.ToString()
                               }).ToList()
                };

                FoundPolicyNumbers = _policySearchService.SearchPoliciesByTestCase(dataTestCase);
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

        /// <summary>
        /// Copies the selection newline-separated; nothing is copied before a search has found
        /// policies and a selection has been made.
        /// </summary>
        private void CopySelectedPolicyNumbers()
        {
            if (FoundPolicyNumbers?.Any() != true || selectedPolicyNumbers is null)
            {
                return;
            }

            Clipboard.SetText(string.Join("\n", selectedPolicyNumbers));
            // Count() enumerates the selection again to report how many numbers were copied.
            _searchStatusDisplayService.DisplayStatusMessage($"Copied selected policy numbers ({selectedPolicyNumbers.Count()}) to clipboard.");
        }

        private void CopyAllPolicyNumbers()
        {
            if (FoundPolicyNumbers?.Any() != true)
            {
                return;
            }

            Clipboard.SetText(string.Join("\n", FoundPolicyNumbers));
            _searchStatusDisplayService.DisplayStatusMessage("Copied all policy numbers to clipboard.");
        }

        private void InitializeAvailableFilterColumns()
        {
            // Built once per dialog and passed to DatasetFilterOptionsViewModel in
            // InitializeDatasetFilterOptions.
            availableFilterColumns = HTableColumn.FilterColumns
                                                 .Select(column => column.ToTestCaseFilterColumn())
                                                 .ToList();
        }

        private void InitializeDatasetFilterOptions()
        {
            VmDatasetFilterOptions = new DatasetFilterOptionsViewModel(
                _dataGrid,
                availableFilterColumns,
                filterColumnsToDisplay);

            VmDatasetFilterOptions.FilterAdded += (ob, a) =>
            {
                SynchronizeTestCaseFilters();
                OnPropertyChanged("SearchAllowed");
            };

            VmDatasetFilterOptions.FilterRemoved += (sender, column) =>
            {
                RemoveTestCaseFilter(column.BindingPath);
                OnPropertyChanged("SearchAllowed");
            };
        }

        /// <summary>
        /// Runs from the Loaded command. Resetting ItemsSource afterwards makes the grid regenerate
        /// its rows for the columns just added.
        /// </summary>
        private void InitializeColumns()
        {
            _dataGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "Id",
                Binding = new System.Windows.Data.Binding("Id"),
                Visibility = Visibility.Hidden
            });

            _dataGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "Threshold",
                Binding = new System.Windows.Data.Binding("NumberGoal")
            });

            _dataGrid.ItemsSource = null;
            _dataGrid.ItemsSource = TestCases;
        }

        /// <summary>
        /// Adds an empty filter entry for each displayed column that has none, matched by
        /// BindingPath. Existing entries keep their values, so repeated calls add no duplicates.
        /// With columns A and B shown and an entry for A already present, only B is added.
        /// </summary>
        private void SynchronizeTestCaseFilters()
        {
            TestCaseModel testCaseModel = TestCases.First();

            foreach (TestCaseFilterColumn column in filterColumnsToDisplay)
            {
                if (
                    !testCaseModel.Filters.Any((f) =>
                    f.Name == column.BindingPath))
                {
                    testCaseModel.Filters.Add(new TestCaseFilterModel()
                    {
                        Name = column.BindingPath,
                        Value = string.Empty
                    });
                }
            }
        }

        /// <summary>
        /// SingleOrDefault relies on the one-entry-per-name rule kept by
        /// SynchronizeTestCaseFilters; a missing entry is ignored.
        /// </summary>
        private void RemoveTestCaseFilter(string bindingPath)
        {
            TestCaseModel dataTestCase = TestCases.First();
            TestCaseFilterModel filterToRemove = dataTestCase.Filters.SingleOrDefault(f => f.Name == bindingPath);

            if (filterToRemove != null)
            {
                dataTestCase.Filters.Remove(filterToRemove);
            }
        }

        private void OnSearchListSelectionChanged(SelectionChangedEventArgs args)
        {
            ListView lv = args.Source as ListView;
            selectedPolicyNumbers = lv.SelectedItems.Cast<string>();
        }

        /// <summary>
        /// The null check covers a close before the options view model has been created.
        /// </summary>
        private void OnClosing()
        {
            VmDatasetFilterOptions?.CloseAddFilterWindow();
        }

    }
}
