/*
 * Builds a semicolon-separated test-case report and writes it to a UTF-8 CSV file. Print reads the
 * result rows from HTestCase.GetValues and writes a header of column names. It then writes one
 * line per specific policy number, matched against rows whose TEST_CASE is 0, followed by the
 * lines of each test case in Id order. A policy number or test case with no matching row gets a
 * placeholder line marked "NOT FOUND". Column order, headers and value translation come from
 * HTableColumn.AllColumns.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using LDDC.Types;

namespace LDDC.Helpers
{
    public static class HReport
    {
        public static void Print(Dataset dataset, string fileName)
        {
            var contentBuilder = new StringBuilder();

            var testCaseValues = HTestCase.GetValues();

            // These two positions decide where placeholder lines put their text. If no column has
            // the given ColumnName, FirstOrDefault yields null and reading Position throws.
            var notFoundPosition = (int)HTableColumn.AllColumns.FirstOrDefault(filter => filter.ColumnName == "name").Position;
            var testCasePosition = (int)HTableColumn.AllColumns.FirstOrDefault(filter => filter.ColumnName == "test_case").Position;

            // A line has one separator fewer than it has columns, so 5 columns give 4 semicolons.
            var totSeparator = HTableColumn.AllColumns.Count - 1;

            contentBuilder.AppendLine(string.Join(";", HTableColumn.AllColumns.Select(column => column.Name).ToList()));

            // The dataset's own list is sorted in place, so the caller's Dataset stays ordered by
            // Id after Print returns.
            dataset.OrderTestCasesByIds();

            // The query is deferred, so it is evaluated again for each policy-number lookup below.
            var notFoundlines =
                from DataRow row in testCaseValues where (int)row["TEST_CASE"] == 0 select row;

            foreach (var policyNumber in dataset.SpecificPolicyNumbers)
            {
                // SingleOrDefault throws if two TEST_CASE 0 rows share the same NAME.
                var foundPolicy = notFoundlines.SingleOrDefault(row => row["NAME"].ToString() == policyNumber);

                if (foundPolicy != null)
                {
                    contentBuilder.AppendLine(FilledLine(foundPolicy));
                }
                else
                {
                    contentBuilder.AppendLine(SpecificEmptyLine(testCasePosition, notFoundPosition, totSeparator, policyNumber));
                }
            }


            foreach (var testCase in dataset.TestCases)
            {
                // The check for any matching row comes first, so a test case with no rows still
                // produces a placeholder line instead of nothing.
                if (testCaseValues.Cast<DataRow>().Any(datarow => (int)datarow["TEST_CASE"] == testCase.Id))
                {
                    var lines =
                        from DataRow row in testCaseValues where (int)row["TEST_CASE"] == testCase.Id select row;

                    foreach (var row in lines)
                    {
                        contentBuilder.AppendLine(FilledLine(row));
                    }
                }
                else
                {
                    contentBuilder.AppendLine(EmptyLine(testCase.Id, testCasePosition, notFoundPosition, totSeparator));
                }
            }

            WriteToCsv(contentBuilder.ToString(), fileName);
        }

        /// <summary>
        /// A missing target directory is created, and FileMode.Create overwrites any existing file.
        /// WriteLine adds one more line break after content that already ends with one.
        /// </summary>
        private static void WriteToCsv(string content, string fileName)
        {
            var fileInfo = new FileInfo(fileName);

            if (!fileInfo.Directory.Exists)
            {
                fileInfo.Directory.Create();
            }

            using (var stream = File.Open(fileInfo.FullName, FileMode.Create))
            {
                using (var writer = new StreamWriter(stream, Encoding.UTF8))
                {
                    writer.WriteLine(content);
                }
            }
        }

        /// <summary>
        /// Walks separator positions from 1 to totSeparator and writes a value just before the
        /// semicolon at a matching position. For example, with totSeparator 4, testCasePosition 1,
        /// notFoundPosition 2 and id 7, the result is "7;NOT FOUND;;;". A position of 0, or one
        /// beyond totSeparator, is never filled.
        /// </summary>
        private static string EmptyLine(int testCaseId, int testCasePosition, int notFoundPosition, int totSeparator)
        {
            var lineBuilder = new StringBuilder();

            for (var i = 1; i <= totSeparator; i++)
            {
                if (i == testCasePosition)
                {
                    lineBuilder.Append(testCaseId);
                }

                if (i == notFoundPosition)
                {
                    lineBuilder.Append("NOT FOUND");
                }

                lineBuilder.Append(";");
            }

            return lineBuilder.ToString();
        }

        /// <summary>
        /// Uses the same layout as EmptyLine, but writes 0 in the test-case field and
        /// "&lt;policy&gt; - NOT FOUND" in the name field.
        /// </summary>
        private static string SpecificEmptyLine(int testCasePosition, int notFoundPosition, int totSeparator,
            string policyName)
        {
            var lineBuilder = new StringBuilder();

            for (var i = 1; i <= totSeparator; i++)
            {
                if (i == testCasePosition)
                {
                    lineBuilder.Append(0);
                }

                if (i == notFoundPosition)
                {
                    lineBuilder.Append(policyName + " - " + "NOT FOUND");
                }

                lineBuilder.Append(";");
            }

            return lineBuilder.ToString();
        }

        /// <summary>
        /// Produces one field per column, read from the row by the upper-cased ColumnName, and
        /// writes DBNull as an empty field. Multi-value text is split on '|', each part is
        /// translated through HList.GetValue, and the parts are rejoined. For example, "A|B"
        /// becomes GetValue(list,"A") + "|" + GetValue(list,"B").
        /// </summary>
        private static string FilledLine(DataRow datarow)
        {
            var lineBuilder = new StringBuilder();

            foreach (var column in HTableColumn.AllColumns)
            {
                if (DBNull.Value.Equals(datarow[column.ColumnName.ToUpper()]))
                {
                    lineBuilder.Append(";");
                }
                else
                {
                    if (column.HasMultipleValues)
                    {
                        var lineTempBuilder = new StringBuilder();

                        // The cast requires a multi-value column to hold a string in the row.
                        var splittedValues = ((string)datarow[column.ColumnName.ToUpper()]).Split('|');

                        foreach (var splittedValue in splittedValues)
                        {
                            lineTempBuilder.Append((lineTempBuilder.Length == 0 ? "" : "|") + HList.GetValue(column.ListName.Value.ToString(), splittedValue));
                        }

                        lineBuilder.Append(lineTempBuilder + ";");
                    }
                    else if (column.ListName != null)
                    {
                        lineBuilder.Append(HList.GetValue(column.ListName.Value.ToString(),
                                       datarow[column.ColumnName.ToUpper()].ToString()) +
                                   ";");
                    }
                    else
                    {
                        lineBuilder.Append(datarow[column.ColumnName.ToUpper()] + ";");
                    }
                }
            }

            // Removing the final semicolon leaves columns-minus-one separators, the same count as
            // the header and the placeholder lines.
            return lineBuilder.ToString().Substring(0, lineBuilder.Length - 1);
        }
    }
}
