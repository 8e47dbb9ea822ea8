/*
 * Loads library assemblies from bytes embedded in the running assembly and keeps them in static
 * fields so they can be handed out by name. A Load method must run before Get can return its
 * assembly. Until then, and for any other name, Get returns null. Loading needs exactly one
 * resource whose name contains the library name.
 */
using System.IO;
using System.Linq;
using System.Reflection;

namespace LDDC.Embedded
{
    internal static class EmbeddedAssembly
    {
        //data access
        private const string _dataAccessAssemblyName = "Oracle.DataAccess";
        private static Assembly dataAccessAssembly;

        //xamlbehaviours (complement to wpf's data bind)
        private const string _xamlBehavioursAssemblyName = "Microsoft.Xaml.Behaviors";
        private static Assembly xamlBehavioursAssembly;


        //loading libraries
        public static void LoadDataAccessLibrary()
        {
            dataAccessAssembly = LoadResourceToAssembly(_dataAccessAssemblyName);
        }

        public static void LoadGraphicalLibraries()
        {
            xamlBehavioursAssembly = LoadResourceToAssembly(_xamlBehavioursAssemblyName);
        }
               

        //get a given assembly reference
        public static Assembly Get(string requiredAssembly)
        {
            string[] assemblyNameParts = null;
            // A full display name such as "Oracle.DataAccess, Culture=neutral" is cut at its first
            // comma, leaving "Oracle.DataAccess" to compare against the constants.
            if (requiredAssembly.Contains(','))
            {
                assemblyNameParts = requiredAssembly.Split(',');
            }

            string assemblyName = assemblyNameParts != null ? assemblyNameParts[0] : requiredAssembly;

            switch (assemblyName)
            {
                case _dataAccessAssemblyName:
                    return dataAccessAssembly;

                case _xamlBehavioursAssemblyName:
                    return xamlBehavioursAssembly;

                default:
                    return null;
            }
        }

        private static Assembly LoadResourceToAssembly(string resourceName)
        {
            string[] manifestResourcesNames = Embedded.GetResources(resourceName);
            // Zero matches, or several resources containing the name, give null rather than an
            // arbitrary pick.
            if (manifestResourcesNames.Count() != 1)
            {
                return null;
            }

            string resourceFullName = manifestResourcesNames[0];
            using (Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceFullName))
            {
                // The whole resource is read into a buffer sized to the stream length and loaded
                // as an assembly from memory.
                byte[] embeddedAssemblyBytes = new byte[manifestResourceStream.Length];
                manifestResourceStream.Read(embeddedAssemblyBytes, 0, embeddedAssemblyBytes.Length);

                return Assembly.Load(embeddedAssemblyBytes);
            }
        }
    }
}
