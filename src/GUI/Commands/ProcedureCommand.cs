/*
 * Synchronous command that calls the stored action on each Execute, ignoring the parameter; it is
 * always executable, and a null action fails only when Execute runs.
 */
using System;
using System.Windows.Input;

namespace LDDC.GUI.Commands
{
    public class ProcedureCommand : ICommand
    {
        private readonly Action _execute;

        public ProcedureCommand(Action execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute();
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
