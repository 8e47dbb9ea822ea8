/*
 * Same wrapper as the non-generic AsyncCommand, but the delegate yields a TResult that only
 * ExecuteAsync hands back; through ICommand.Execute the result is dropped and exceptions go to the
 * optional handler.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using LDDC.Extensions;
using LDDC.GUI.Commands.Interfaces;

namespace LDDC.GUI.Commands
{
    public class AsyncCommand<TResult> : IAsyncCommand<TResult>
    {
        private readonly Func<Task<TResult>> _execute;
        private readonly Action<Exception> _onException;
        private readonly bool _continueOnCapturedContext;

        public AsyncCommand(Func<Task<TResult>> execute, Action<Exception> onException = null, bool continueOnCapturedContext = true)
        {
            // A missing delegate is rejected at construction.
            _execute = execute ?? throw new ArgumentNullException(nameof(execute), $"{nameof(execute)} cannot be null");

            _onException = onException;
            _continueOnCapturedContext = continueOnCapturedContext;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        public Task<TResult> ExecuteAsync() => _execute();

        /// <summary>
        /// Parameter and result are both discarded here, and CanExecute never blocks a run.
        /// </summary>
        void ICommand.Execute(object parameter) => _execute().OnSafeFireAndForget(_continueOnCapturedContext, _onException);
    }
}
