/*
 * Opens the policy search dialog modally, but only while the shared database connection is
 * established; otherwise it shows the not-connected message.
 */
using LDDC.GUI.Commands;
using LDDC.GUI.Views.Misc;
using System.Windows.Input;

namespace LDDC.GUI.ViewModels.Misc
{
    public class MiscFunctionsViewModel : ViewModelBase
    {
        public ICommand SearchPoliciesCommand { get; }

        public MiscFunctionsViewModel()
        {
            SearchPoliciesCommand = new ProcedureCommand(OpenSearchPoliciesWindow);
        }

        private void OpenSearchPoliciesWindow()
        {
            if (!IsConnectionEstablished)
            {
                ShowNotConnectedMessageBox();
                return;
            }

            SearchPoliciesView window = new SearchPoliciesView();
            window.ShowDialog();
        }
    }
}
