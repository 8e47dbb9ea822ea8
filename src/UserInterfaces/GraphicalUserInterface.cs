/*
 * WPF front end that creates the Application and App objects at construction. Show runs the
 * application with App as its main window and returns only when it closes.
 */
using System.Windows;
using LDDC.GUI;
using LDDC.UserInterfaces.Interfaces;

namespace LDDC.UserInterfaces
{
    internal class GraphicalUserInterface : IUserInterface
    {
        private readonly Application lddcApplication;
        private readonly App lddcMainWindow;

        public GraphicalUserInterface()
        {
            lddcApplication = new Application();
            lddcMainWindow = new App();
        }

        public void Show()
        {
            lddcApplication.Run(lddcMainWindow);
        }
    }
}
