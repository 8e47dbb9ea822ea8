/*
 * View model for a dialog that edits a list of policy numbers. Commands receive raw event
 * arguments from the view: Enter in the input box adds a number, a list selection records its
 * index, and Back, Delete or the remove command deletes the recorded item. Each removal clears
 * IsPolicySelected, and saving sets a true dialog result and closes.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LDDC.GUI.Commands;

namespace LDDC.GUI.ViewModels.EditDataset
{
    public class ManageSpecificPoliciesViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Set together with IsPolicySelected by OnChangeSelection and read by both removal paths.
        /// </summary>
        private int  selectedPolicyIndex;
        private bool isPolicySelected;

        #endregion

        public bool IsPolicySelected
        {
            get
            {
                return isPolicySelected;
            }
            set
            {
                // Notification fires only when the value actually changes.
                bool oldValue = isPolicySelected;
                isPolicySelected = value;

                if (oldValue != value)
                    OnPropertyChanged(nameof(IsPolicySelected));
            }
        }

        #region Constructors

        public ManageSpecificPoliciesViewModel(System.Collections.Generic.ICollection<string> policyNumbers)
        {
            // The given numbers are copied, so later edits here leave the caller's collection
            // untouched.
            PolicyNumbers                     = new ObservableCollection<string>(policyNumbers);

            InputPolicyKeyDownCommand         = new ProcedureCommand<KeyEventArgs>(OnPolicyInputKeyDown);
            ChangeSelectionCommand            = new ProcedureCommand<SelectionChangedEventArgs>(OnChangeSelection);
            RemovePolicyCommand               = new ProcedureCommand(RemoveSelectedPolicy);
            PolicyListKeyDown                 = new ProcedureCommand<KeyEventArgs>(OnPolicyListKeyDown);
            SaveAndCloseCommand               = new ProcedureCommand<RoutedEventArgs>(SaveChangesAndClose);
        }

        #endregion

        #region Properties

        public ObservableCollection<string> PolicyNumbers { get; }

        #endregion

        #region Commands

        public ICommand InputPolicyKeyDownCommand { get; }
        public ICommand ChangeSelectionCommand    { get; }
        public ICommand RemovePolicyCommand       { get; }
        public ICommand PolicyListKeyDown         { get; }
        public ICommand SaveAndCloseCommand       { get; }

        #endregion

        private void OnPolicyInputKeyDown(KeyEventArgs args)
        {
            if (args.Key != Key.Enter)
                return;

            TextBox inputBox     = args.Source as TextBox;
            // Surrounding spaces are trimmed before the number is checked and stored.
            string  policyNumber = inputBox.Text.Trim();

            // Blank and duplicate numbers are ignored and stay in the box; only an added number
            // clears it.
            if (!string.IsNullOrWhiteSpace(policyNumber) && !PolicyNumbers.Contains(policyNumber))
            {
                PolicyNumbers.Add(policyNumber);
                inputBox.Text = string.Empty;
            }
        }

        private void OnChangeSelection(SelectionChangedEventArgs args)
        {
            ListBox listBox = args.Source as ListBox;

            // A cleared selection (-1) leaves the previous index and flag as they were.
            if (listBox.SelectedIndex > -1)
            {
                IsPolicySelected     = true;
                selectedPolicyIndex = listBox.SelectedIndex;
            }
        }

        private void RemoveSelectedPolicy()
        {
            // Removes by the stored index, then clears the flag until the next selection.
            PolicyNumbers.RemoveAt(selectedPolicyIndex);
            IsPolicySelected = false;
        }

        private void OnPolicyListKeyDown(KeyEventArgs args)
        {
            if (args.Key != Key.Back && args.Key != Key.Delete)
                return;

            // Without a recorded selection the key press does nothing.
            if (!IsPolicySelected)
                return;

            PolicyNumbers.RemoveAt(selectedPolicyIndex);
            IsPolicySelected = false;
        }

        private void SaveChangesAndClose(RoutedEventArgs args)
        {
            // The event source must sit inside a window, and setting DialogResult needs that
            // window to have been opened with ShowDialog.
            Window window = Window.GetWindow(args.Source as DependencyObject);
            window.DialogResult = true;
            window.Close();
        }
    }
}
