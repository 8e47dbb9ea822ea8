/*
 * Reads SQL text from embedded script resources and runs it, or SQL passed in, on the shared
 * HConnection.Connection through Oracle commands. ExecuteQueryScript only returns a script's text.
 * The other script methods put that text into a command that returns nothing, a single value or
 * rows. Each method creates and disposes its own command, and none of them opens or closes the
 * connection.
 */
using LDDC.Helpers;
using Oracle.DataAccess.Client;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;

namespace LDDC.Embedded
{
    public static class EmbeddedScript
    {
        public static string ExecuteQueryScript(string scriptName)
        {
            string[] resources = Embedded.GetResources(scriptName);
            // Zero or several resources containing the name yield an empty string instead of one
            // chosen script.
            if (resources.Length != 1)
            {
                return string.Empty;
            }

            Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resources[0]);

            using (StreamReader streamReader = new StreamReader(resourceStream))
            {
                return streamReader.ReadToEnd();
            }
        }

        public static void ExecuteNonQueryScript(string scriptName)
        {
            OracleCommand command = new OracleCommand()
            {
                Connection = HConnection.Connection,
                CommandText = EmbeddedScript.ExecuteQueryScript(scriptName)
        };

            // The commit runs as a second statement on the same command and connection, so the
            // script's changes are committed before returning. ExecuteNonQuery below issues no
            // commit.
            command.ExecuteNonQuery();
            command.CommandText = "commit";
            command.ExecuteNonQuery();

            command.Dispose();
        }

        public static object ExecuteScalarScript(string scriptName)
        {
            OracleCommand command = new OracleCommand()
            {
                Connection = HConnection.Connection,
                CommandText = ExecuteQueryScript(scriptName)
            };

            // ExecuteScalar yields the first column of the first row of the script's result.
            object scalarObject = command.ExecuteScalar();
            command.Dispose();            

            return scalarObject;
        }

        public static List<DataRow> ExecuteRowCollectionScript(string scriptName)
        {
            OracleCommand queryCommand = new OracleCommand()
            {
                Connection = HConnection.Connection,
                CommandText = ExecuteQueryScript(scriptName)
            };

            OracleDataAdapter adapter = new OracleDataAdapter()
            {
                SelectCommand = queryCommand
            };

            DataTable dataTable = new DataTable();
            adapter.Fill(dataTable);

            queryCommand.Dispose();
            adapter.Dispose();

            // The list holds the table's own rows, and each DataRow still belongs to dataTable.
            return dataTable.Rows.Cast<DataRow>().ToList();
        }

        public static void ExecuteNonQuery(string query)
        {
            using (OracleCommand command = new OracleCommand())
            {
                command.Connection = HConnection.Connection;
                command.CommandText = query;
                command.ExecuteNonQuery();
            }
        }

        public static DataTable ExecuteQuery(string query)
        {
            using (OracleCommand command = new OracleCommand())
            {
                command.Connection = HConnection.Connection;
                command.CommandText = query;

                // The result is returned after the adapter and command are disposed; a filled
                // DataTable keeps its data without them.
                using (OracleDataAdapter adapter = new OracleDataAdapter(command))
                {
                    DataTable result = new DataTable();
                    adapter.Fill(result);
                    return result;
                }
            }
        }
    }
}
