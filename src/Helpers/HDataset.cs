/*
 * Holds the dataset in use and loads it either from a chosen XML file or from the default file
 * LDDC\defaultDatasetv2.xml under the common application data folder. That default file is written
 * from its embedded copy the first time it is needed.
 */
using LDDC.Types;
using System;
using System.IO;

namespace LDDC.Helpers
{
    public class HDataset
    {
        //private members
        private const string DEFAULT_DATASET_V2 = "defaultDatasetv2.xml";
        private const string LDDC = nameof(LDDC);
        private readonly string DEFAULT_LOCATION;

        //public members
        public Dataset Dataset { get; set; }
        public bool FiltersInitialized { get; set; }


        //ctor
        public HDataset()
        {
            DEFAULT_LOCATION = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), LDDC, DEFAULT_DATASET_V2);
        }

        public void LoadDefaultDataset()
        {
            // An existing default file is kept; only a missing one is created before loading.
            HXml.CreateDefaultDatasetFile(DEFAULT_LOCATION);
            LoadDataset(DEFAULT_LOCATION);
        }

        public void LoadDataset(string filePath)
        {
            Dataset = HXml.LoadDataset(filePath);
        }

        public void PrintTestCases(string fileName)
        {
            HReport.Print(Dataset, fileName);
        }
    }
}
