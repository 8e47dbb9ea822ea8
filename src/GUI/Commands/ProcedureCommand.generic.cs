/*
 * Synchronous command that casts the command parameter to TParam and passes it to the stored
 * action; it is always executable.
 */
using System;
using System.Windows.Input;

namespace LDDC.GUI.Commands
{
    public class ProcedureCommand<TParam> : ICommand
    {
        private readonly Action<TParam> _execute;

        public ProcedureCommand(Action<TParam> execute)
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
            // Throws InvalidCastException when the parameter has another type, and fails on null
            // when TParam is a value type.
            _execute((TParam)parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
