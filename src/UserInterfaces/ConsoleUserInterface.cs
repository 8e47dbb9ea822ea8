/*
 * Console front end that builds a ConsoleStartupStrategy with a console status display. On Show,
 * it makes sure a console window exists and then runs the strategy synchronously.
 */
using LDDC.Services;
using LDDC.Strategies;
using LDDC.Strategies.Interfaces;
using LDDC.UserInterfaces.Interfaces;

namespace LDDC.UserInterfaces
{
    public class ConsoleUserInterface : IUserInterface
    {
        private readonly IStrategy _startupProcedureStrategy;

        public ConsoleUserInterface(ConsoleStartupArguments arguments)
        {
            // The strategy is built here, but it does no work until Show is called.
            _startupProcedureStrategy = new ConsoleStartupStrategy(new ConsoleStatusDisplayService(), arguments);
        }

        public void Show()
        {
            Cmd.ShowConsole();

            _startupProcedureStrategy.Execute();
        }
    }
}
