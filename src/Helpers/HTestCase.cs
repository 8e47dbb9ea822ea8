/*
 * Turns a test case's filters into an SQL where condition over lddc_policies, then either tags the
 * matching rows with the test case id or lists the matching policy names. Each filter is matched
 * to a searchable column from HTableColumn and becomes one clause. Clause builders are tried in a
 * fixed order: specific values, list items, ranges, then plain values. List item names are mapped
 * to values through HList.Collection, which must already be initialized. GetValues reads back the
 * tagged rows, and Refresh clears the tags with an embedded script.
 */
using LDDC.Embedded;
using LDDC.Enums;
using LDDC.Types;
using Oracle.DataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

namespace LDDC.Helpers
{
    public static class HTestCase
    {
        //public members
        public static void Find(TestCase testCase)
        {
            // Tagging goes through Save, so at most Number rows that no earlier test case claimed
            // receive this Id.
            string queryCondition = BuildQueryCondition(testCase.Filters);

            Save(testCase.Id, testCase.Number, queryCondition);
        }

        public static IEnumerable<string> FindPolicies(TestCase testCase)
        {
            string queryCondition = BuildQueryCondition(testCase.Filters);

            DataTable searchResult = SearchPolicies(testCase.Number, queryCondition);
            // The first column, name, of each row is yielded lazily over the already filled table.
            return searchResult.Rows.Cast<DataRow>().Select(row => row[0].ToString());
        }

        public static DataRowCollection GetValues()
        {
            using (OracleDataAdapter myAdapter = new OracleDataAdapter())
            {
                DataTable myDataTable = new DataTable();

                // Dates are selected as dd/mm/yyyy text under their own column name, so the result
                // columns keep the table's names.
                string columnSelector = string.Join(",", HTableColumn.AllColumns.Select(FormattedColumnSelector));

                string sqlQuery = $"select {columnSelector} from lddc_policies where test_case is not null order by test_case";

                OracleCommand myOracleCommand = new OracleCommand()
                {
                    Connection = HConnection.Connection,
                    CommandText = sqlQuery
                };

                myAdapter.SelectCommand = myOracleCommand;
                myAdapter.Fill(myDataTable);
                // The rows stay usable after the adapter is disposed, because the filled table
                // holds their data.
                return myDataTable.Rows;
            }
        }

        public static void Refresh()
        {
            EmbeddedScript.ExecuteNonQueryScript("Table.ClearTestCases");
        }

        public static void Save(int testCaseId, int testCaseNumber, string conditionsQuery)
        {
            StringBuilder query = new StringBuilder();
            // The merge picks up to testCaseNumber rows that match the condition and have no test
            // case yet, then sets their test_case. For example, Id 3, Number 2 and condition "col
            // = 30" tag the first two untagged rows with col 30, so test cases run in turn get
            // disjoint rows.
            query.AppendLine("merge into lddc_policies lp");
            query.AppendLine("using (");
            query.AppendLine("select entity_id");
            query.AppendLine("from lddc_policies lp");
            query.AppendLine($"where");
            query.Append(conditionsQuery);
            // An empty condition leaves "where test_case is null". Otherwise the condition, which
            // already ends with a line break, is followed by "and".
            query.AppendLine((string.IsNullOrEmpty(conditionsQuery) ? "" : "and ") + $"test_case is null");
            query.AppendLine($"and rownum <= {testCaseNumber}");
            query.AppendLine(") tmp on (lp.entity_id = tmp.entity_id)");
            query.AppendLine($"when matched then update set test_case = {testCaseId}");

            try
            {
                EmbeddedScript.ExecuteNonQuery(query.ToString());
            }
            catch (Exception ex)
            {
                // The rethrown message carries the generated SQL, so the clause that failed can be
                // read from it.
                throw new InvalidOperationException(ex.Message + "\r\n" + query.ToString());
            }
        }

        //private members
        private static DataTable SearchPolicies(int threshold, string queryCondition)
        {
            StringBuilder searchQuery = new StringBuilder();
            // Unlike Save, already tagged rows are not excluded, and threshold only caps how many
            // names come back.
            searchQuery.AppendLine("select name from lddc_policies");
            searchQuery.AppendLine("where");
            searchQuery.AppendLine(queryCondition);
            // As in Save, a test case without filters gets no leading "and".
            searchQuery.AppendLine((string.IsNullOrEmpty(queryCondition) ? "" : "and ") + "rownum <= ");
            searchQuery.Append(threshold);

            try
            {
                return EmbeddedScript.ExecuteQuery(searchQuery.ToString());
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException(ex.Message + "\r\n" + searchQuery.ToString());
            }
        }

        private static string BuildQueryCondition(IEnumerable<TestCaseFilter> filters)
        {
            StringBuilder searchCriteria = new StringBuilder();
            foreach (TestCaseFilter filter in filters)
            {
                // Each filter adds a separator line and then a clause line. Two filters give a
                // blank line, clause one, "and ", clause two; no filters give an empty string.
                searchCriteria.AppendLine(searchCriteria.Length == 0 ? "" : "and ");
                searchCriteria.AppendLine(FormatQueryCondition(filter));
            }

            return searchCriteria.ToString();
        }

        private static string FormatQueryCondition(TestCaseFilter tcFilter)
        {
            // The filter name is an XML element name, compared with the column's display name
            // after removing spaces and lowercasing. For example, "Birth Year" matches birthyear.
            // Single throws when no column or several columns match.
            TableColumn config = HTableColumn.ColumnsForSearch.Single(col => col.Name.Replace(" ", "").ToLower() == tcFilter.Name);

            string whereClause = string.Empty;

            // The || chain stops at the first builder that returns true, so earlier builders take
            // precedence. If none applies, the clause stays empty.
            if (TryFormatSpecificClause(config, tcFilter.Value, ref whereClause)
                || TryFormatListClause(config, tcFilter.Value, ref whereClause)
                || TryFormatRangeClause(config, tcFilter.Value, ref whereClause)
                || TryFormatBasicClause(config, tcFilter.Value, ref whereClause))
            { }

            return whereClause;
        }

        private static bool TryFormatSpecificClause(TableColumn tableColumn, string filterValue, ref string whereClause)
        {
            // ANY_VALUE applies to every column type and asks only for a non-null value.
            if (filterValue == "ANY_VALUE")
            {
                whereClause = $"{tableColumn.ColumnName} is not null";
                return true;
            }
            else if (tableColumn.HasMultipleValues)
            {
                // Multi-valued columns keep several values in one field, separated by '|'. NO
                // therefore means an empty field, and SEVERAL means a field containing a
                // separator.
                if (filterValue == "NO")
                {
                    whereClause = $"{tableColumn.ColumnName} is null";
                    return true;
                }
                else if (filterValue == "SEVERAL")
                {
                    whereClause = $"{tableColumn.ColumnName} like '%|%'";
                    return true;
                }
                else
                {
                    // A list item name is turned into its stored value and matched as a whole value
                    // between the separators of the combined field.
                    whereClause = $"'|' || {tableColumn.ColumnName} || '|' like '%|{HList.Collection.FirstOrDefault(list => list.Name == tableColumn.ListName.Value.ToString()).Items.FirstOrDefault(item => item.Name == filterValue).Value}|%'";
                    return true;
                }
            }
            else if (tableColumn.ListName.HasValue)
            {
                // Single-valued list columns are compared with the item's stored value, which is
                // written into the SQL exactly as stored.
                whereClause = $"{tableColumn.ColumnName} = {HList.Collection.FirstOrDefault(list => list.Name == tableColumn.ListName.Value.ToString()).Items.FirstOrDefault(item => item.Name == filterValue).Value}";
                return true;
            }

            return false;
        }

        private static bool TryFormatListClause(TableColumn tableColumn, string filterValue, ref string whereClause)
        {
            if (tableColumn.ListName.HasValue)
            {
                whereClause = $"{tableColumn.ColumnName} = {HList.Collection.FirstOrDefault(list => list.Name == tableColumn.ListName.Value.ToString()).Items.FirstOrDefault(item => item.Name == filterValue).Value}";
                return true;
            }

            return false;
        }

        private static bool TryFormatBasicClause(TableColumn tableColumn, string filterValue, ref string whereClause)
        {
            // Numbers are compared exactly. Strings use like with quotes doubled, so % and _ in
            // the value act as wildcards. Dates compare only their year.
            if (tableColumn.Type == ColumnType.Decimal || tableColumn.Type == ColumnType.Number)
            {
                whereClause = $"{tableColumn.ColumnName} = {FormatNumberLiteral(filterValue)}";
                return true;
            }
            else if (tableColumn.Type == ColumnType.String)
            {
                whereClause = $"{tableColumn.ColumnName} like '{filterValue.Replace("'", "''")}'";
                return true;
            }
            else if (tableColumn.Type == ColumnType.Date)
            {
                whereClause = $"extract(year from {tableColumn.ColumnName}) = {FormatYearLiteral(filterValue)}";
                return true;
            }

            return false;
        }

        private static bool TryFormatRangeClause(TableColumn tableColumn, string filterValue, ref string whereClause)
        {
            // Only range-capable columns whose value contains '|' take this path. For example,
            // "1990|2000" on a date column becomes extract(year ...) between 1990 and 2000.
            if (tableColumn.HasRange && filterValue.Contains("|"))
            {
                string[] range = filterValue.Split('|');

                if (tableColumn.Type == ColumnType.Date)//simplify formatting for dates as they are always saved as integers
                {
                    whereClause = $"extract(year from {tableColumn.ColumnName}) between {FormatYearLiteral(range[0])} and {FormatYearLiteral(range[1])}";
                }
                else
                {
                    whereClause = $"{tableColumn.ColumnName} between {FormatNumberLiteral(range[0])} and {FormatNumberLiteral(range[1])}";
                }
                return true;
            }
            return false;
        }

        private static string FormatNumberLiteral(string value)
        {
            // A comma is read as the decimal point and the result is written with a dot, so "1,5"
            // becomes 1.5. Text that is not a number throws FormatException.
            return decimal.Parse(value.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        private static string FormatYearLiteral(string value)
        {
            // Only a whole number is accepted; for example, " 2005 " gives 2005.
            return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        private static string FormattedColumnSelector(TableColumn column)
        {
            if (column.Type == ColumnType.Date)
            {
                return $"TO_CHAR({column.ColumnName}, 'dd/mm/yyyy') AS {column.ColumnName}";
            }

            return column.ColumnName;
        }
    }
}
