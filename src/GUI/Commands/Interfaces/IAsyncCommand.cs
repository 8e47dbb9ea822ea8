/*
 * Command contract that also exposes its work as an awaitable task.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace LDDC.GUI.Commands.Interfaces
{
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync();
    }
}
