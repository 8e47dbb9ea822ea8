/*
 * Moves embedded XML files between the assembly and disk. SaveOnDisk writes a copy of a resource
 * into a folder, and LoadFromDisk parses a file into an XmlDocument.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace LDDC.Embedded
{
    public static class EmbeddedXml
    {
        public static void SaveOnDisk(string path, string xmlFileName)
        {
            string[] resources = Embedded.GetResources(xmlFileName);
            if (resources.Count() != 1)
            {
                return;
            }

            using (Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resources[0]))
            {
                // FileMode.Create overwrites any existing file named xmlFileName in path. Nothing
                // is copied unless exactly one resource name matched.
                using (FileStream fileStream = new FileStream(Path.Combine(path, xmlFileName), FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
                {
                    resourceStream.Seek(0, SeekOrigin.Begin);
                    resourceStream.CopyTo(fileStream);
                }
            }
        }

        public static XmlDocument LoadFromDisk(string path)
        {
            XmlDocument doc = new XmlDocument();

            // FileMode.OpenOrCreate creates an empty file for a missing path; HXml checks that the
            // file exists before calling this.
            using (FileStream fileStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read))
            {
                fileStream.Seek(0, SeekOrigin.Begin);
                doc.Load(fileStream);
            }

            return doc;
        }
    }
}
