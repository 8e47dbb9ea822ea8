/*
 * Keeps the list of filter columns a user can still add, narrowed by a search text. Selecting a
 * column and running AddFilterCommand raises FilterColumnAdded with that column and removes it
 * from the visible list. OnFilterRemoved puts a column back at the spot its Position gives it. The
 * search rebuilds the visible list from the column set passed to the constructor.
 */
using LDDC.GUI.Commands;
using LDDC.GUI.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LDDC.GUI.ViewModels.EditDataset
{
    public class AddTestCaseFilterViewModel : ViewModelBase
    {
        /// <summary>
        /// The full set from the constructor; search results are drawn from this, not from the
        /// current Filters.
        /// </summary>
        private readonly IEnumerable<TestCaseFilterColumn> availableFilters;
        private bool filterSelected;

        private string searchCriteria;
        private ObservableCollection<TestCaseFilterColumn> filters;
        private TestCaseFilterColumn selectedFilter;

        public event TestCaseFilterColumnAdded FilterColumnAdded;

        public bool FilterSelected
        {
            get
            {
                return filterSelected;
            }
            set
            {
                filterSelected = value;
                OnPropertyChanged(nameof(FilterSelected));
            }
        }

        public ObservableCollection<TestCaseFilterColumn> Filters
        {
            get
            {
                return filters;
            }
            set
            {
                filters = value;
                OnPropertyChanged(nameof(Filters));
            }
        }

        public ICommand CancelCommand { get; private set; }
        public ICommand ChangeSelectionCommand { get; private set; }
        public ICommand AddFilterCommand { get; private set; }
        public ICommand TextChangedCommand { get; private set; }

        public AddTestCaseFilterViewModel(IEnumerable<TestCaseFilterColumn> filters)
        {
            availableFilters = filters;
            ChangeSelectionCommand = new ProcedureCommand<SelectionChangedEventArgs>(OnSelectionChanged);
            AddFilterCommand = new ProcedureCommand(RaiseFilterColumnAddedEvent);
            TextChangedCommand = new ProcedureCommand<TextChangedEventArgs>(OnTextChanged);

            Filters = new ObservableCollection<TestCaseFilterColumn>(availableFilters);
        }

        /// <summary>
        /// Re-inserts a column in Position order: it is appended, the list is sorted by Position,
        /// and the column is moved to its sorted index. With positions 1, 3 and 5 shown and a
        /// column of position 4 returned, it is appended at index 3, sorts to index 2, and is moved
        /// there. The search is then reapplied.
        /// </summary>
        public void OnFilterRemoved(object sender, TestCaseFilterColumn filterColumn)
        {
            Filters.Add(filterColumn);

            int sourceIndex = Filters.IndexOf(filterColumn);
            List<TestCaseFilterColumn> orderedFilters = Filters.OrderBy(
                col =>
                {
                    return col.Position;
                }).ToList();

            int destinationIndex = orderedFilters.IndexOf(filterColumn);

            Filters.Move(sourceIndex, destinationIndex);

            ApplySearchCriteria();
        }

        private void OnSelectionChanged(SelectionChangedEventArgs args)
        {
            ListBox lbx = args.Source as ListBox;
            selectedFilter = lbx.SelectedItem as TestCaseFilterColumn;
            FilterSelected = selectedFilter != null;
        }

        /// <summary>
        /// Removes only the shown entry; availableFilters still holds it.
        /// </summary>
        private void RaiseFilterColumnAddedEvent()
        {
            FilterColumnAdded(selectedFilter);
            Filters.Remove(selectedFilter);
        }

        private void OnTextChanged(TextChangedEventArgs args)
        {
            TextBox txt = args.Source as TextBox;
            searchCriteria = txt.Text;
            ApplySearchCriteria();
        }

        /// <summary>
        /// Matching is a case-insensitive substring test on Header, with spaces trimmed from both
        /// ends of the criteria. With no criteria the full set is restored, but only when the
        /// counts differ, which skips a rebuild when nothing is hidden.
        /// </summary>
        private void ApplySearchCriteria()
        {
            if (!string.IsNullOrWhiteSpace(searchCriteria))
            {
                var filteredFilters = availableFilters.Where(f => 
                    f.Header.ToLower().Contains(searchCriteria.ToLower().Trim(' ')));

                Filters = new ObservableCollection<TestCaseFilterColumn>(filteredFilters);
            }
            else
            {
                if (Filters.Count != availableFilters.Count())
                {
                    Filters = new ObservableCollection<TestCaseFilterColumn>(availableFilters);
                }
            }
        }
    }
}
