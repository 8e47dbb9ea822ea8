/*
 * Finds the manifest resources of the running assembly whose full names contain a given text.
 * EmbeddedAssembly, EmbeddedScript and EmbeddedXml all look up their resources through it.
 */
using System.Reflection;

namespace LDDC.Embedded
{
    public static class Embedded
    {
        public static string[] GetResources(string containValue)
        {
            string[] resourceList = new string[0];
            string[] manifestResouces = Assembly.GetExecutingAssembly().GetManifestResourceNames();

            foreach (string resource in manifestResouces)
            {
                // The match is a case-sensitive substring test, so results keep manifest order and
                // an empty array means nothing matched.
                if (resource.Contains(containValue))
                {
                    //expand array and add new item
                    System.Array.Resize(ref resourceList, resourceList.Length + 1);
                    resourceList[resourceList.Length - 1] = resource;
                }
            }

            return resourceList;
        }
    }
}
