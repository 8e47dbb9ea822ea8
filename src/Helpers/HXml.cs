/*
 * Manages two kinds of XML file. One is the settings file LDDC\Settings.xml under the common
 * application data folder, holding connectionstring entries with name and value attributes under a
 * connectionstrings root. The others are dataset files, read into a Dataset of test cases and
 * specific policy numbers. CreateLddcSettingsFile must run first: the readers open the file with
 * FileMode.Open, and every method parses it as XML, which needs the root element. Writers load the
 * whole document, change it in memory and rewrite the file from the start.
 */
using LDDC.Embedded;
using LDDC.Exceptions;
using LDDC.Types;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace LDDC.Helpers
{
    public static class HXml
    {
        //public properties
        public static string LddcSettingsFileName { get; set; } = "Settings.xml";
        /// <summary>
        /// Path and file name are settable and are combined at each call, so changing them
        /// redirects later calls.
        /// </summary>
        public static string LddcSettingsPath { get; set; }
            = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LDDC");

        //connection string management
        public static void CreateLddcSettingsFile()
        {
            if (!Directory.Exists(LddcSettingsPath))
            {
                Directory.CreateDirectory(LddcSettingsPath);
            }

            // An existing settings file is never replaced; a new one gets only the empty
            // connectionstrings root.
            if (!File.Exists(Path.Combine(LddcSettingsPath, LddcSettingsFileName)))
            {
                using (FileStream fs = GetLddcSettingsFileStream(FileMode.Create, FileAccess.Write))
                {
                    XmlDocument fileContent = new XmlDocument();
                    XmlElement root = fileContent.CreateElement("connectionstrings");
                    
                    fileContent.AppendChild(root);
                    fileContent.Save(fs);
                }
            }
        }

        public static string GetConnectionStringValueByName(string connectionName)
        {
            using (FileStream fileStream = GetLddcSettingsFileStream(FileMode.Open, FileAccess.Read))
            {
                XmlDocument fileContent = new XmlDocument();
                fileContent.Load(fileStream);

                // The first entry whose name attribute equals connectionName is used, and only its
                // value attribute is returned.
                XmlNode connectionStringEntry = FindConnectionStringEntry(fileContent, connectionName);
                if (connectionStringEntry == null)
                {
                    throw new ConnectionEntryNotFoundException(connectionName);
                }

                return connectionStringEntry.Attributes["value"].Value;
            }
        }

        public static IEnumerable<string> LoadAllConnectionStringNames()
        {
            List<string> connectionsStringNames = new List<string>();
            using (FileStream fileStream = GetLddcSettingsFileStream(FileMode.Open, FileAccess.Read))
            {
                XmlDocument fileContent = new XmlDocument();
                fileContent.Load(fileStream);

                // Names are returned in document order, duplicates included.
                XmlNodeList connectionStrings = fileContent.SelectNodes("//connectionstrings/connectionstring");
                foreach (XmlNode connectionString in connectionStrings)
                {
                    connectionsStringNames.Add(connectionString.Attributes["name"].Value);
                }
            }

            return connectionsStringNames;
        }

        public static void SaveXmlConnectionString(string connectionName, string value)
        {
            // OpenOrCreate still needs existing content, because Load parses the file before
            // anything is added.
            using (FileStream fileStream = GetLddcSettingsFileStream(FileMode.OpenOrCreate, FileAccess.ReadWrite))
            {
                XmlDocument fileContent = new XmlDocument();
                fileContent.Load(fileStream);

                // Names must be unique; an existing name throws before anything is written.
                if (FindConnectionStringEntry(fileContent, connectionName) != null)
                {
                    throw new InvalidOperationException($"{connectionName} connection string already exists!");
                }

                XmlNode connectionStrings = fileContent.SelectSingleNode("/connectionstrings");
                XmlNode newConnection = fileContent.CreateElement("connectionstring");
                XmlAttribute name = fileContent.CreateAttribute("name");
                name.Value = connectionName;

                XmlAttribute connectionValue = fileContent.CreateAttribute("value");
                connectionValue.Value = value;

                newConnection.Attributes.Append(name);
                newConnection.Attributes.Append(connectionValue);

                connectionStrings.AppendChild(newConnection);

                // After Load the position is at the end. Cutting the length to zero moves it back
                // to the start, so the new text replaces the old with no leftover bytes.
                fileStream.SetLength(0);
                fileContent.Save(fileStream);
            }
        }

        public static void SetConnectionStringValueByName(string connectionName, string newConnectionName, string connectionString)
        {
            using (FileStream fileStream = GetLddcSettingsFileStream(FileMode.OpenOrCreate, FileAccess.ReadWrite))
            {
                XmlDocument fileContent = new XmlDocument();
                fileContent.Load(fileStream);

                XmlNode connectionStringEntry = FindConnectionStringEntry(fileContent, connectionName);
                if (connectionStringEntry == null)
                {
                    throw new ConnectionEntryNotFoundException(connectionName);
                }

                // The entry keeps its place in the file while both its name and value are
                // replaced.
                connectionStringEntry.Attributes["name"].Value = newConnectionName;
                connectionStringEntry.Attributes["value"].Value = connectionString;

                fileStream.SetLength(0);
                fileContent.Save(fileStream);
            }
        }

        /// <summary>
        /// The name is compared as a value, not put into the XPath, so any name is found.
        /// </summary>
        private static XmlNode FindConnectionStringEntry(XmlDocument fileContent, string connectionName)
        {
            // Entries without a name attribute never match, and the first match in document order
            // wins.
            return fileContent.SelectNodes("//connectionstrings/connectionstring").Cast<XmlNode>()
                .FirstOrDefault(entry => entry.Attributes["name"]?.Value == connectionName);
        }

        private static FileStream GetLddcSettingsFileStream(FileMode fileMode, FileAccess fileAccess)
        {
            string settingsFilePath = Path.Combine(LddcSettingsPath, LddcSettingsFileName);

            // FileShare.Read lets others read but not write while the stream is open; the caller
            // owns and disposes it.
            FileStream fileStream = new FileStream(settingsFilePath, fileMode, fileAccess, FileShare.Read);
            // A new FileStream already starts at 0, so this seek only makes the start position
            // explicit.
            fileStream.Seek(0, SeekOrigin.Begin);
            return fileStream;
        }

        //dataset management
        public static void CreateDefaultDatasetFile(string defaultLocation)
        {
            FileInfo fileInfo = new FileInfo(defaultLocation);
            // The folder is created first so the copy below has somewhere to write.
            if (!fileInfo.Directory.Exists)
                fileInfo.Directory.Create();

            // An existing dataset file is left as it is; only a missing one is copied from the
            // embedded resource with the same file name.
            if (!fileInfo.Exists)
                EmbeddedXml.SaveOnDisk(fileInfo.DirectoryName, fileInfo.Name);
        }

        public static Dataset LoadDataset(string filePath)
        {
            // The document is validated once, and both parts are read from that same document.
            XmlDocument dataset = LoadDatasetXmlDocument(filePath);

            return new Dataset()
            {
                TestCases = GetTestCasesFromDatasetDoc(dataset),
                SpecificPolicyNumbers = GetSpecificPolicyNumbersFromDatasetDoc(dataset)
            };
        }

        private static List<string> GetSpecificPolicyNumbersFromDatasetDoc(XmlDocument xmlDataset)
        {
            List<string> specifiPoliciesCollection = new List<string>();

            // Each PolicyNumber's inner text is kept unchanged, in document order.
            XmlNodeList specifiPolicies = xmlDataset.SelectNodes(@"//Dataset/SpecificPolicies/PolicyNumber");
            foreach (XmlNode specifiPolicy in specifiPolicies)
            {
                specifiPoliciesCollection.Add(specifiPolicy.InnerText);
            }

            return specifiPoliciesCollection;
        }

        private static List<TestCase> GetTestCasesFromDatasetDoc(XmlDocument datasetDoc)
        {
            List<TestCase> testCases = new List<TestCase>();

            XmlNodeList xmlTestCases = datasetDoc.SelectNodes(@"//Dataset/TestCase");
            foreach (XmlNode xmlTestCase in xmlTestCases)
            {
                // id and number must be integer attributes. For example, a TestCase with id 2,
                // number 5 and a child age holding 30 gives Id 2, Number 5 and one filter, age =
                // 30.
                TestCase testCase = new TestCase()
                {
                    Id = int.Parse(xmlTestCase.Attributes["id"].Value),
                    Number = int.Parse(xmlTestCase.Attributes["number"].Value),
                };

                // Every child element with text becomes a filter whose name is the element name and
                // whose value is its first text node; empty ones are left out, as the export does.
                foreach (XmlNode xmlCondition in xmlTestCase.SelectNodes("*[text()]"))
                {
                    // Filter names stay as written in the XML; HTestCase compares them with
                    // lowercased, space-free column names.
                    testCase.Filters.Add(new TestCaseFilter()
                    {
                        Name = xmlCondition.Name,
                        Value = xmlCondition.FirstChild.Value
                    });
                }

                testCases.Add(testCase);
            }

            return testCases;
        }

        private static XmlDocument LoadDatasetXmlDocument(string filePath)
        {
            FileInfo fileInfo = new FileInfo(filePath);
            if (!fileInfo.Exists)
            {
                // A missing file throws here, before EmbeddedXml.LoadFromDisk could create an
                // empty one.
                throw new KeyNotFoundException("Choosen XML file does not exists!");
            }

            XmlDocument dataset = EmbeddedXml.LoadFromDisk(filePath);

            XmlNode testCases = dataset.SelectSingleNode(@"//Dataset/TestCase");
            XmlNode specificPolicies = dataset.SelectSingleNode(@"//Dataset/SpecificPolicies");

            // A file counts as a dataset when a Dataset element holds at least one TestCase or a
            // SpecificPolicies element; either part alone is enough.
            if (testCases == null && specificPolicies == null)
            {
                throw new KeyNotFoundException("Choosen XML file is invalid!");
            }

            return dataset;
        }
    }
}
