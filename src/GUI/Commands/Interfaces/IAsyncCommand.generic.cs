/*
 * Command contract that exposes its work as a task with a result.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace LDDC.GUI.Commands.Interfaces
{
    public interface IAsyncCommand<TResult> : ICommand
    {
        Task<TResult> ExecuteAsync();
    }
}
