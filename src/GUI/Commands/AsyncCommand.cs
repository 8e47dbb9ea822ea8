/*
 * Command that wraps an asynchronous delegate. Code can await ExecuteAsync directly, while the
 * ICommand path used by bindings starts the task without waiting and hands failures to the
 * optional exception handler. CanExecute always reports true, so RaiseCanExecuteChanged only
 * notifies listeners.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using LDDC.Extensions;
using LDDC.GUI.Commands.Interfaces;

namespace LDDC.GUI.Commands
{
    public class AsyncCommand : IAsyncCommand
    {
        #region Fields

        private readonly Func<Task> _execute;
        private readonly Action<Exception> _onException;
        private readonly bool _continueOnCapturedContext;

        #endregion

        public AsyncCommand(Func<Task> execute, Action<Exception> onException = null, bool continueOnCapturedContext = true)
        {
            // A missing delegate fails at construction instead of at the first execution.
            _execute = execute ?? throw new ArgumentNullException(nameof(execute), $"{nameof(execute)} cannot be null");

            _onException = onException;
            _continueOnCapturedContext = continueOnCapturedContext;
        }

        #region Properties

        public event EventHandler CanExecuteChanged;

        #endregion

        public bool CanExecute(object parameter) => true;

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        public Task ExecuteAsync() => _execute();

        /// <summary>
        /// Each invocation starts a new task; the command parameter is ignored.
        /// </summary>
        void ICommand.Execute(object parameter) => _execute().OnSafeFireAndForget(_continueOnCapturedContext, _onException);
    }
}
