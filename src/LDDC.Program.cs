/*
 * Entry point that chooses a console or WPF front end from the command line. With any argument,
 * switches beginning with '/' are gathered into a dictionary and mapped onto
 * ConsoleStartupArguments. With no arguments, the graphical libraries are loaded, the console
 * window is hidden and the WPF interface runs. Main returns Environment.ExitCode, which the
 * console strategy sets to 1 when a run fails.
 */
using LDDC.Embedded;
using LDDC.Enums;
using LDDC.Helpers;
using LDDC.Strategies;
using LDDC.UserInterfaces;
using LDDC.UserInterfaces.Interfaces;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace LDDC
{
    /// <summary>
    /// ShowConsole creates a console when the process has none and otherwise makes the existing
    /// window visible. HideConsole does nothing when there is no console window.
    /// </summary>
    public static class Cmd
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool AllocConsole();

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// These are the Win32 ShowWindow command values for hiding and showing a window.
        /// </summary>
        private const int SW_HIDE = 0;
        private const int SW_SHOW = 5;

        public static void ShowConsole()
        {
            var handle = GetConsoleWindow();

            if (handle == IntPtr.Zero)
            {
                AllocConsole();
            }
            else
            {
                ShowWindow(handle, SW_SHOW);
            }
        }
        public static void HideConsole()
        {
            var handle = GetConsoleWindow();

            if (handle == IntPtr.Zero) return;
            
            ShowWindow(handle, SW_HIDE);
        }
    }
    public static class Program
    {
        /// <summary>
        /// The interface is assigned once in Main and shown at the end of it.
        /// </summary>
        private static IUserInterface userInterface;

        [STAThread]
        public static int Main(string[] args)
        {
            // The data access library and the settings file are set up before either interface is
            // built, on both the console and the graphical path.
            EmbeddedAssembly.LoadDataAccessLibrary();

            HXml.CreateLddcSettingsFile();

            // From here on, assembly loads that fail are answered from the embedded assemblies.
            // The two calls above run before this handler is registered.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            if (args.Length > 0)
            {
                var consoleArguments = new ConsoleStartupArguments();

                // Each "/KEY" becomes an upper-cased key without the slash, and its value is the
                // next argument unless that argument also starts with '/'. For example, "/TC /DS
                // data.xml /PL" gives {TC:"", DS:"data.xml", PL:""}. ToDictionary throws if the
                // same switch appears twice, in any letter case.
                var parameters = args.Where(param => param.StartsWith("/"))
                    .ToDictionary(key => key.TrimStart('/').ToUpper(),
                        value =>
                        {
                            if (Array.IndexOf(args, value) + 1 < args.Count())
                            {
                                var nextValue = args[Array.IndexOf(args, value) + 1];
                                if (!nextValue.StartsWith("/")) return nextValue;
                            }
                            return string.Empty;
                        });

                // Only the first switch selects the mode; an unrecognised first switch, or none,
                // leaves the mode Unknown, which runs both preparation and test-case search.
                switch (parameters.Keys.FirstOrDefault())
                {
                    case "F":
                        consoleArguments.Mode = ConsoleMode.Full;
                        break;
                    case "P":
                        consoleArguments.Mode = ConsoleMode.Preparation;
                        break;
                    case "TC":
                        consoleArguments.Mode = ConsoleMode.TestCase;
                        break;
                    case "RL":
                        consoleArguments.Mode = ConsoleMode.RefreshLists;
                        break;
                }

                // A missing switch leaves its variable null. The strategy rejects a null CNC and
                // treats a null DS as a request for the default dataset.
                parameters.TryGetValue("CNC", out var connectionString);
                parameters.TryGetValue("DS", out var datasetPath);

                consoleArguments.ConnectionString = connectionString;
                consoleArguments.DatasetPath = datasetPath;
                // With /PL present, the strategy skips the wait-for-key prompt after an error.
                consoleArguments.FromPipeline = parameters.ContainsKey("PL");

                userInterface = new ConsoleUserInterface(consoleArguments);
            }
            else
            {
                // The graphical libraries are loaded only on this path.
                EmbeddedAssembly.LoadGraphicalLibraries();

                Cmd.HideConsole();

                userInterface = CreateGraphicalUserInterface();
            }

            // Show returns only when the chosen interface has finished its run.
            userInterface.Show();

            return Environment.ExitCode;
        }

        /// <summary>
        /// Kept out of Main so that the console path never loads the WPF assemblies.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static IUserInterface CreateGraphicalUserInterface() => new GraphicalUserInterface();

        /// <summary>
        /// Returns whatever EmbeddedAssembly.Get yields for the requested full assembly name.
        /// </summary>
        private static System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            return EmbeddedAssembly.Get(args.Name);
        }
    }
}
