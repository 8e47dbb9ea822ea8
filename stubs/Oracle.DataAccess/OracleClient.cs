// Stand-in for the Oracle data provider (Oracle.DataAccess.Client). Neither the Oracle client nor an
// Oracle server can be had here, so this keeps only the members LDDC calls and hands the work on to
// PostgreSQL through Npgsql. Data Source is read as "host:port/database". The Oracle forms LDDC's SQL
// uses that PostgreSQL lacks are rewritten outside string literals.
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace Oracle.DataAccess.Client
{
    public class OracleConnection
    {
        public OracleConnection(string connectionString)
        {
            var parts = connectionString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(part => part.Split(new[] { '=' }, 2))
                .ToDictionary(pair => pair[0], pair => pair[1]);
            // Only the host:port/database form is read here; the Oracle client also takes a TNS
            // alias or a full descriptor.
            var source = Regex.Match(parts["Data Source"], @"^(?<host>[^:/]+):(?<port>\d+)/(?<database>.+)$");
            if (!source.Success)
            {
                throw new ArgumentException("Data Source must read host:port/database.");
            }

            Inner = new NpgsqlConnection(new NpgsqlConnectionStringBuilder
            {
                Host = source.Groups["host"].Value,
                Port = int.Parse(source.Groups["port"].Value),
                Database = source.Groups["database"].Value,
                Username = parts["User Id"],
                Password = parts["Password"]
            }.ConnectionString);
        }

        internal NpgsqlConnection Inner { get; }

        public ConnectionState State => Inner.State;

        public void Open() => Inner.Open();

        public void Close() => Inner.Close();
    }

    public class OracleParameter
    {
        public string ParameterName { get; set; }
        public object Value { get; set; }
    }

    public class OracleCommand : IDisposable
    {
        private static readonly Regex Literal = new Regex("'(?:[^']|'')*'");
        private static readonly (Regex Pattern, string Replacement)[] Rewrites =
        {
            (new Regex(@"\bnumber\s*\(", RegexOptions.IgnoreCase), "numeric("),
            (new Regex(@"\bvarchar2\b", RegexOptions.IgnoreCase), "varchar"),
            (new Regex(@"\busing\s+index\s*\(\s*create\s+index[^()]*\([^()]*\)\s*\)", RegexOptions.IgnoreCase), ""),
            (new Regex(@"\b(?:and|where)\s+rownum\s*<=\s*(\d+)", RegexOptions.IgnoreCase), "limit $1")
        };

        public OracleConnection Connection { get; set; }
        public string CommandText { get; set; }
        public List<OracleParameter> Parameters { get; } = new List<OracleParameter>();

        public int ExecuteNonQuery()
        {
            using (var command = CreateCommand())
            {
                return command.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar()
        {
            using (var command = CreateCommand())
            {
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Does nothing, where the Oracle command releases its resources.
        /// </summary>
        public void Dispose()
        {
        }

        internal NpgsqlCommand CreateCommand()
        {
            var command = new NpgsqlCommand(ToPostgreSql(CommandText), Connection.Inner);
            foreach (var parameter in Parameters)
            {
                // Parameters go to Npgsql by name, whereas the Oracle command binds them by
                // position unless BindByName is set.
                command.Parameters.AddWithValue(parameter.ParameterName, parameter.Value);
            }

            return command;
        }

        private static string ToPostgreSql(string sql)
        {
            var result = new System.Text.StringBuilder();
            var position = 0;
            foreach (Match literal in Literal.Matches(sql))
            {
                result.Append(Rewrite(sql.Substring(position, literal.Index - position))).Append(literal.Value);
                position = literal.Index + literal.Length;
            }

            return result.Append(Rewrite(sql.Substring(position))).ToString();
        }

        private static string Rewrite(string code) =>
            Rewrites.Aggregate(code, (text, rewrite) => rewrite.Pattern.Replace(text, rewrite.Replacement));
    }

    public class OracleDataAdapter : IDisposable
    {
        public OracleDataAdapter()
        {
        }

        public OracleDataAdapter(OracleCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public OracleCommand SelectCommand { get; set; }

        /// <summary>
        /// Column names come back upper-cased and NUMBER(p,0) columns as Int16, Int32 or Int64 for p
        /// up to 4, 9 or 18, as the Oracle client gives them; other numbers are decimal.
        /// </summary>
        public void Fill(DataTable dataTable)
        {
            // The connection must already be open and no row count is returned, unlike Fill in the
            // Oracle client, which opens and closes a closed connection itself and returns the
            // number of rows added.
            using (var command = SelectCommand.CreateCommand())
            using (var reader = command.ExecuteReader())
            {
                var schema = reader.GetColumnSchema();
                foreach (var column in schema)
                {
                    dataTable.Columns.Add(column.ColumnName.ToUpperInvariant(), ClientType(column));
                }

                while (reader.Read())
                {
                    var values = new object[schema.Count];
                    for (var i = 0; i < values.Length; i++)
                    {
                        values[i] = reader.IsDBNull(i) ? DBNull.Value : Convert.ChangeType(reader.GetValue(i), dataTable.Columns[i].DataType);
                    }

                    dataTable.Rows.Add(values);
                }
            }
        }

        public void Dispose()
        {
        }

        private static Type ClientType(System.Data.Common.DbColumn column)
        {
            if (column.DataType != typeof(decimal))
            {
                return column.DataType;
            }

            if ((column.NumericScale ?? 0) == 0 && column.NumericPrecision <= 18)
            {
                return column.NumericPrecision <= 4 ? typeof(short) : column.NumericPrecision <= 9 ? typeof(int) : typeof(long);
            }

            return typeof(decimal);
        }
    }
}
