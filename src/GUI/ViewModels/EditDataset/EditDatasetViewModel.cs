/*
 * Backs the create/edit dataset window. It keeps test cases in an observable collection bound to a
 * DataGrid, tracks whether anything changed, and writes the dataset to an XML file the user
 * chooses. The Dataset constructor copies the dataset's test cases and shows a filter column for
 * each known filter used by any test case. The filter-options view model shares the
 * displayed-filter list and reports column additions and removals, which are mirrored into every
 * test case's filter list. Ids stay consecutive as rows are deleted or duplicated, and closing
 * offers an export when one is allowed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using LDDC.GUI.Commands;
using LDDC.GUI.Extensions;
using LDDC.GUI.Models;
using LDDC.GUI.Views.EditDataset;
using LDDC.Helpers;
using LDDC.Types;
using Microsoft.Win32;
using System.Xml;
using LDDC.Enums;

namespace LDDC.GUI.ViewModels.EditDataset
{
    public class EditDatasetViewModel : ViewModelBase
    {
        public ObservableCollection<TestCaseModel> TestCases { get; private set; }
        public DatasetFilterOptionsViewModel VmDatasetFilterOptions { get; private set; }

        public ICommand SelectionChangedCommand { get; private set; }
        public ICommand AddRowCommand { get; private set; }
        public ICommand DeleteRowCommand { get; private set; }
        public ICommand LoadedCommand { get; private set; }
        public ICommand ExportCommand { get; private set; }
        public ICommand OpenSpecificPoliciesCommand { get; private set; }
        public ICommand ClosingCommand { get; }
        public ICommand DuplicateRowCommand { get; }

        private readonly Dataset? _dataset;
        private readonly DataGrid _dataGrid;

        private readonly ICollection<TestCaseFilterColumn> filterColumnsToDisplay;
        private ICollection<TestCaseFilterColumn> availableFilterColumns;

        private ICollection<string> specificPolicyNumbers;

        private bool anyItemSourceChanges;
        public bool AnyItemSourceChanges
        {
            get => anyItemSourceChanges;
            set
            {
                var oldValue = anyItemSourceChanges;
                anyItemSourceChanges = value;
                if (oldValue != value)
                {
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(ExportAllowed));
                }
            }
        }

        private bool rowSelected;
        public bool RowSelected
        {
            get => rowSelected;
            set
            {
                var oldValue = rowSelected;
                rowSelected = value;
                if (oldValue != value)
                    OnPropertyChanged();
            }
        }

        private bool anyTestCases;
        public bool AnyTestCases
        {
            get => anyTestCases;
            set
            {
                var oldValue = anyTestCases;
                anyTestCases = value;
                if (oldValue != value)
                {
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(ExportAllowed));
                }
            }
        }

        /// <summary>
        /// Export needs a change plus either some policy numbers or at least one test case together
        /// with a filter column. Example: a change with no policies, three test cases and no
        /// filters gives false.
        /// </summary>
        public bool ExportAllowed => AnyItemSourceChanges && (specificPolicyNumbers?.Any() == true || AnyTestCases && VmDatasetFilterOptions.AnyFilters);

        public string WindowTitle => _dataset is null ? "Create Dataset" : "Edit Dataset";

        public EditDatasetViewModel(DataGrid dataGrid)
        {
            TestCases = new ObservableCollection<TestCaseModel>();
            _dataGrid = dataGrid;

            // This handler unsubscribes itself after the first committed edit and is re-attached
            // after each export.
            _dataGrid.CellEditEnding += SetAnyItemSourceChangesToTrue;
            _dataGrid.InitializingNewItem += (_, _) => AnyTestCases = true;
            _dataGrid.ItemsSource = TestCases;

            // Order matters here: the available filters and the shared display list must exist
            // before the options view model receives them, and both end up referring to the same
            // list instance.
            InitializeAvailableFilterColumns();
            filterColumnsToDisplay = new List<TestCaseFilterColumn>();
            InitializeDatasetFilterOptions();

            AddRowCommand = new ProcedureCommand<AddingNewItemEventArgs>(OnAddingNewItem);
            DeleteRowCommand = new ProcedureCommand(DeleteSelectedRow);
            LoadedCommand = new ProcedureCommand(InitializeColumns);
            ExportCommand = new ProcedureCommand(ExportXmlDataset);
            SelectionChangedCommand = new ProcedureCommand(OnSelectionChanged);
            OpenSpecificPoliciesCommand = new ProcedureCommand(OpenSpecificPoliciesDialog);
            ClosingCommand = new ProcedureCommand(OnClosing);
            DuplicateRowCommand = new ProcedureCommand(DuplicateSelectedRow);
        }

        /// <summary>
        /// The chained constructor runs first, so the grid hooks, commands and options view model
        /// already exist before the dataset's data is loaded.
        /// </summary>
        public EditDatasetViewModel(Dataset dataset, DataGrid dataGrid) : this(dataGrid)
        {
            _dataset = dataset;
            specificPolicyNumbers = _dataset.SpecificPolicyNumbers;
            AnyTestCases = _dataset.TestCases.Any();

            InitializeTestCases();
            // Display columns are derived from the loaded test cases. Synchronizing then gives
            // every test case an entry for every displayed column.
            InitializeFilterColumnsToDisplay();
            SynchronizeTestCasesFilters();
        }

        private void InitializeColumns()
        {
            _dataGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "Id",
                Binding = new Binding("Id"),
                IsReadOnly = true
            });

            _dataGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "Threshold",
                Binding = new Binding("NumberGoal")
            });

            // The collection is always created in the constructor, so this branch always runs;
            // AnyFilters follows whether any filter column is displayed.
            if (filterColumnsToDisplay is not null)
            {
                InitializeColumnsToDisplay();
                VmDatasetFilterOptions.AnyFilters = filterColumnsToDisplay.Any();
            }

            // Force re-render
            _dataGrid.ItemsSource = null;
            _dataGrid.ItemsSource = TestCases;
        }

        private void OnAddingNewItem(AddingNewItemEventArgs args)
        {
            // A new row gets the next free id, a threshold of 1, and an empty filter value for
            // each displayed column.
            var newTestCase = new TestCaseModel
            {
                Id = GetNewTestCaseId(),
                NumberGoal = 1,
                Filters = new TestCaseFilterCollection()
            };

            if (filterColumnsToDisplay.Any())
            {
                newTestCase.Filters.AddRange(filterColumnsToDisplay
                    .Select(column => new TestCaseFilterModel
                    {
                        Name = column.BindingPath,
                        Value = string.Empty
                    }));
            }

            args.NewItem = newTestCase;
        }

        private void DeleteSelectedRow()
        {
            var selectedTestCase = (TestCaseModel)_dataGrid.SelectedItem;
            var indexOfSelectedTestCase = TestCases.IndexOf(selectedTestCase);

            TestCases.RemoveAt(indexOfSelectedTestCase);

            // Update Id's of the re-ordered items
            foreach (var testCase in TestCases.Skip(indexOfSelectedTestCase))
            {
                testCase.Id--;
            }

            AnyTestCases = TestCases?.Any() == true;
            AnyItemSourceChanges = true;
        }

        private void ExportXmlDataset()
        {
            var dialog = new SaveFileDialog
            {
                Title = "Save Dataset",
                Filter = "XML files (*.xml)|*.xml"
            };

            var fileDialogResult = dialog.ShowDialog();
            // ShowDialog returns a nullable bool, and both null and false are treated as cancel.
            if (!fileDialogResult.HasValue || !fileDialogResult.Value)
            {
                // On cancel;
                return;
            }

            // Writes a Dataset root with an optional SpecificPolicies list, then one TestCase
            // element per row with id and number attributes and one child element per filter,
            // named after that filter.
            using (var writer = XmlWriter.Create(dialog.FileName))
            {
                writer.WriteStartElement("Dataset");

                if (specificPolicyNumbers?.Any() == true)
                {
                    writer.WriteStartElement("SpecificPolicies");
                    foreach (var policyNum in specificPolicyNumbers)
                    {
                        writer.WriteElementString("PolicyNumber", policyNum);
                    }
                    writer.WriteEndElement();
                }

                foreach (var testCase in TestCases)
                {
                    writer.WriteStartElement("TestCase");
                    writer.WriteAttributeString("id", testCase.Id.ToString());
                    writer.WriteAttributeString("number", testCase.NumberGoal.ToString());

                    // Filters with empty values are skipped, so the empty entries added by
                    // synchronization never reach the file.
                    var filtersWithValues = testCase.Filters.Where(f => !string.IsNullOrEmpty(f.Value.ToString()));
                    foreach (var filter in filtersWithValues)
                    {
                        writer.WriteElementString(filter.Name, filter.Value.ToString());
                    }

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();

                writer.Flush();
            }

            // A completed export clears the change flag, which also makes ExportAllowed false
            // until a new change is made.
            AnyItemSourceChanges = false;

            // Re-subscribe to changes in order to check for new changes
            _dataGrid.CellEditEnding += SetAnyItemSourceChangesToTrue;
        }

        private void SaveModificationsPrompt()
        {
            // When export is not allowed there is nothing to save, so no prompt is shown.
            if (!ExportAllowed)
            {
                // We're done
                return;
            }

            var result = MessageBox.Show($"Export modified dataset?", "Export", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                ExportXmlDataset();
            }
        }

        private void OnSelectionChanged()
        {
            // The grid's new-item placeholder row does not count as a selected row.
            RowSelected = _dataGrid.SelectedItem is not null && _dataGrid.SelectedItem != CollectionView.NewItemPlaceholder;
        }

        private void OpenSpecificPoliciesDialog()
        {
            // The list is created on demand so the dialog always receives a collection.
            specificPolicyNumbers ??= new List<string>();

            var vmSpecificPolicies = new ManageSpecificPoliciesViewModel(specificPolicyNumbers);
            var managePoliciesDialog = new ManageSpecificPoliciesView
            {
                DataContext = vmSpecificPolicies
            };

            if (managePoliciesDialog.ShowDialog() != true)
            {
                // On cancel;
                return;
            }

            var newPolicyNumbers = vmSpecificPolicies.PolicyNumbers;

            // The comparison is order-sensitive; only a changed sequence is copied and marked as a
            // change.
            var anyPolicyNumberModifications = !specificPolicyNumbers.SequenceEqual(newPolicyNumbers);
            if (anyPolicyNumberModifications)
            {
                specificPolicyNumbers = newPolicyNumbers.ToList();

                AnyItemSourceChanges = true;
            }
        }

        private void OnClosing()
        {
            SaveModificationsPrompt();
            // Any open add-filter window closes together with this window.
            VmDatasetFilterOptions?.CloseAddFilterWindow();
        }

        private void DuplicateSelectedRow()
        {
            if (!RowSelected)
            {
                // Sanity check
                return;
            }

            var selectedTestCase = (TestCaseModel)_dataGrid.SelectedItem;
            // Example: duplicating the row at index 1 when ids are 1,2,3 inserts the clone (id 2)
            // at index 2. Incrementing from index 2 on gives 1,2,3,4.
            var indexOfDuplicatedTestCase = TestCases.IndexOf(selectedTestCase) + 1;

            var testCaseClone = (TestCaseModel)selectedTestCase.Clone();
            TestCases.Insert(indexOfDuplicatedTestCase, testCaseClone);

            // Update Id's of the re-ordered items
            foreach (var testCase in TestCases.Skip(indexOfDuplicatedTestCase))
            {
                testCase.Id++;
            }

            AnyItemSourceChanges = true;
        }

        private void InitializeColumnsToDisplay()
        {
            foreach (var filterCol in filterColumnsToDisplay)
            {
                _dataGrid.Columns.Add(filterCol.ToDataGridColumn());
            }
        }

        private void InitializeFilterColumnsToDisplay()
        {
            var datasetFilterNames = TestCases
                .SelectMany(tc => tc.Filters)
                .Select(f => f.Name)
                .Distinct();

            // Only known filter columns whose binding path appears in the dataset are shown,
            // ordered by Position; unknown filter names get no column.
            var filterColumns = availableFilterColumns
                .Where(fc => datasetFilterNames.Contains(fc.BindingPath))
                .OrderBy(fc => fc.Position);

            foreach (var filterCol in filterColumns)
            {
                filterColumnsToDisplay.Add(filterCol);
            }
        }

        private void InitializeAvailableFilterColumns()
        {
            availableFilterColumns = HTableColumn.FilterColumns
                .Select(column => column.ToTestCaseFilterColumn())
                .ToList();
        }

        private void InitializeTestCases()
        {
            // This method is only valid after _dataset has been assigned.
            if (_dataset is null)
            {
                throw new InvalidOperationException($"Could not initialize {nameof(TestCases)} as {nameof(_dataset)} field was null");
            }

            var newTestCases = _dataset.TestCases.Select(tc => new TestCaseModel
            {
                Id = tc.Id,
                NumberGoal = tc.Number,
                Filters = new TestCaseFilterCollection(tc.Filters.Select(f => new TestCaseFilterModel(f)))
            });

            TestCases = new ObservableCollection<TestCaseModel>(newTestCases);
        }

        private void InitializeDatasetFilterOptions()
        {
            VmDatasetFilterOptions = new DatasetFilterOptionsViewModel(_dataGrid, availableFilterColumns, filterColumnsToDisplay);
            // A newly added column gets an empty value in every test case, and the dataset counts
            // as changed.
            VmDatasetFilterOptions.FilterAdded += (_, _) =>
            {
                SynchronizeTestCasesFilters();

                AnyItemSourceChanges = true;
            };
            VmDatasetFilterOptions.FilterRemoved += RemoveTestCaseFilterInTestCases;
        }

        /// <summary>
        /// Missing entries are added with empty values; existing entries and their values are never
        /// removed or changed here.
        /// </summary>
        private void SynchronizeTestCasesFilters()
        {
            foreach (var testCase in TestCases)
            {
                foreach (var column in filterColumnsToDisplay)
                {
                    var filterExists = testCase.Filters.Any(f => f.Name == column.BindingPath);
                    if (!filterExists)
                        testCase.Filters.Add(new TestCaseFilterModel
                        {
                            Name = column.BindingPath,
                            Value = string.Empty
                        });
                }
            }
        }

        private void RemoveTestCaseFilterInTestCases(object sender, TestCaseFilterColumn filterColumn)
        {
            foreach (var testCase in TestCases)
            {
                // SingleOrDefault throws if a test case holds two filters with the same name.
                var filter = testCase.Filters.SingleOrDefault(f => f.Name == filterColumn.BindingPath);
                if (filter is not null)
                {
                    testCase.Filters.Remove(filter);
                }
            }

            AnyItemSourceChanges = true;
        }

        private int GetNewTestCaseId()
        {
            // The next id is the highest existing id plus 1, or 1 when there are no test cases.
            // Example: ids 1,2,5 give 6.
            return TestCases?.Any() == true ? TestCases.Max(tc => tc.Id) + 1 : 1;
        }

        private void SetAnyItemSourceChangesToTrue(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Cancelled edits do not count as changes.
            if (e.EditAction == DataGridEditAction.Commit)
            {
                AnyItemSourceChanges = true;

                // No need to check this event anymore since change have been made
                _dataGrid.CellEditEnding -= SetAnyItemSourceChangesToTrue;
            }
        }
    }
}
