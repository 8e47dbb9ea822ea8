/*
 * Manages the filter columns of a test-case DataGrid. It records the last selected row and current
 * column from grid events, deletes the current filter column, and opens a single add-filter window
 * whose chosen filter is inserted as a new column. The filter lists passed in are stored by
 * reference, so adding or removing a filter here changes the caller's collection too. FilterAdded
 * and FilterRemoved let the owner update its test-case data. After an insertion, the code polls
 * until the new cell exists in the selected row and then focuses it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using LDDC.GUI.Commands;
using LDDC.GUI.Extensions;
using LDDC.GUI.Models;
using LDDC.GUI.Utilities;
using LDDC.GUI.Views.EditDataset;

namespace LDDC.GUI.ViewModels.EditDataset
{
    public class DatasetFilterOptionsViewModel : ViewModelBase
    {
        public event EventHandler? FilterAdded;
        public event EventHandler<TestCaseFilterColumn>? FilterRemoved;

        private readonly DataGrid _dataGrid;

        private AddTestCaseFilterView? addTestCaseFilterView;

        /// <summary>
        /// A value of -1 means no row is selected; in that case FocusOnNewColumnAsync returns
        /// without doing anything.
        /// </summary>
        private int lastSelectedRowIndex = -1;
        /// <summary>
        /// Holds the display index of the grid's current column; the delete and add paths both rely
        /// on it.
        /// </summary>
        private int lastSelectedColumnIndex;

        private readonly ICollection<TestCaseFilterColumn> availableFilterColumns;
        private readonly ICollection<TestCaseFilterColumn> filterColumnsToDisplay;

        private bool isCurrentColumnFilter;
        public bool IsCurrentColumnFilter
        {
            get => isCurrentColumnFilter;
            set
            {
                var oldValue = isCurrentColumnFilter;
                isCurrentColumnFilter = value;
                if (oldValue != value)
                    OnPropertyChanged();
            }
        }

        private bool anyFilters;
        public bool AnyFilters
        {
            get => anyFilters;
            set
            {
                var oldValue = anyFilters;
                anyFilters = value;
                if (oldValue != value)
                    OnPropertyChanged();
            }
        }

        public ICommand DeleteFilterCommand { get; }

        public ICommand AddFilterCommand { get; }

        public DatasetFilterOptionsViewModel(DataGrid dataGrid, ICollection<TestCaseFilterColumn> availableFilters, ICollection<TestCaseFilterColumn> filtersToDisplay)
        {
            _dataGrid = dataGrid;
            _dataGrid.SelectionChanged += OnSelectionChanged;
            _dataGrid.CurrentCellChanged += OnCurrentCellChanged;

            availableFilterColumns = availableFilters;
            filterColumnsToDisplay = filtersToDisplay;

            DeleteFilterCommand = new ProcedureCommand(DeleteSelectedFilter);
            AddFilterCommand = new ProcedureCommand(ShowAddFilterWindow);
        }

        public void CloseAddFilterWindow()
        {
            addTestCaseFilterView?.Close();
        }

        private void DeleteSelectedFilter()
        {
            // Looks up the column at the last current display index, and Single throws if no
            // column has that index. If the grid refuses the removal, nothing else changes.
            var columnToDelete = _dataGrid.Columns.Single(c => c.DisplayIndex == lastSelectedColumnIndex);
            if (!_dataGrid.Columns.Remove(columnToDelete)) return;

            // The filter is matched to the grid column by header text, so each displayed filter's
            // Header must be unique and equal to its column's header.
            var columnToDeleteAsFilter = filterColumnsToDisplay.Single(f => f.Header == columnToDelete.Header.ToString());
            filterColumnsToDisplay.Remove(columnToDeleteAsFilter);

            AnyFilters = filterColumnsToDisplay.Any();
            // No current column is treated as a filter until the next CurrentCellChanged.
            IsCurrentColumnFilter = false;

            FilterRemoved?.Invoke(this, columnToDeleteAsFilter);
        }

        /// <summary>
        /// A null result from the add window is ignored.
        /// </summary>
        private async void OnFilterColumnAddedAsync(TestCaseFilterColumn addedFilter)
        {
            if (addedFilter is null) return;

            filterColumnsToDisplay.Add(addedFilter);
            AnyFilters = true;

            var newColumn = addedFilter.ToDataGridColumn();
            // Example: if filters are displayed at Positions 3 and 7 and the added filter has
            // Position 5, the ordered list is [3,5,7], giving index 1 plus 2, which is display
            // index 3.
            var orderedFilters = filterColumnsToDisplay.OrderBy(column => column.Position).ToList();

            var datagridIndexFactor = 2; // skip id and number columns
            newColumn.DisplayIndex = orderedFilters.IndexOf(addedFilter) + datagridIndexFactor;
            // Makes the new column the target of a later delete.
            lastSelectedColumnIndex = newColumn.DisplayIndex;

            _dataGrid.Columns.Insert(newColumn.DisplayIndex, newColumn);

            FilterAdded?.Invoke(this, EventArgs.Empty);

            await FocusOnNewColumnAsync(newColumn.DisplayIndex);
        }

        private void ShowAddFilterWindow()
        {
            // Only one add-filter window exists at a time; a second request just refocuses it.
            if (addTestCaseFilterView is not null)
            {
                // Defocus from currently focused window and focus on the existing window
                addTestCaseFilterView.Focus();
                return;
            }

            // Already displayed filters are removed with the comparer, so the user can only pick
            // filters that are not yet shown.
            IEnumerable<TestCaseFilterColumn> filterColumnsCanBeSelected = filterColumnsToDisplay is null
                ? availableFilterColumns
                : availableFilterColumns.Except(filterColumnsToDisplay, new TestCaseFilterColumnComparer()); // only allow the user to select filters that do not already exist

            var vmAddFilter = new AddTestCaseFilterViewModel(filterColumnsCanBeSelected);
            addTestCaseFilterView = new AddTestCaseFilterView
            {
                DataContext = vmAddFilter
            };

            vmAddFilter.FilterColumnAdded += OnFilterColumnAddedAsync;
            // The open window is told about removed filters so it can offer them again. The
            // handler is detached on Closing so a closed window gets no more events.
            FilterRemoved += vmAddFilter.OnFilterRemoved;

            addTestCaseFilterView.Closing += (_, _) =>
            {
                FilterRemoved -= vmAddFilter.OnFilterRemoved;
                // Clearing the field lets the next request create a fresh window.
                addTestCaseFilterView = null;
            };

            addTestCaseFilterView.Show();
        }

        // After inserting a new filter column, the cell of the new column in the last selected row
        // is focused so that the newly added filter is scrolled into view
        private async Task FocusOnNewColumnAsync(int newColumnIndex)
        {
            if (lastSelectedRowIndex < 0)
            {
                return;
            }

            // We need to wait a bit for the datagrid to be re-rendered with the new column inserted
            DataGridCell cellToFocus;
            // Polls every 100 ms with no retry limit. The loop stops when the cell is generated or
            // the row selection is cleared.
            do
            {
                await Task.Delay(100);
                _dataGrid.UpdateLayout();

                // The selection may be cleared during the delay, and a row not yet generated is
                // looked up again on the next try.
                if (lastSelectedRowIndex < 0) return;
                _dataGrid.ScrollIntoView(_dataGrid.Items[lastSelectedRowIndex]);
                var row = _dataGrid.ItemContainerGenerator.ContainerFromIndex(lastSelectedRowIndex) as DataGridRow;
                var cellsPresenter = row?.GetVisualChild<DataGridCellsPresenter>();
                cellToFocus = cellsPresenter?.ItemContainerGenerator.ContainerFromIndex(newColumnIndex) as DataGridCell;
            } while (cellToFocus is null);

            cellToFocus.Focus();
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            lastSelectedRowIndex = _dataGrid.SelectedIndex;
        }

        private void OnCurrentCellChanged(object sender, EventArgs args)
        {
            if (_dataGrid.CurrentColumn is not null)
            {
                lastSelectedColumnIndex = _dataGrid.CurrentColumn.DisplayIndex;
                // Display indexes 0 and 1 hold Id and Threshold, so only columns from index 2 on
                // count as filter columns.
                IsCurrentColumnFilter = lastSelectedColumnIndex > 1;
            }
        }
    }
}
