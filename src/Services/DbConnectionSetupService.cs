/*
 * Manages named connection strings through HXml and opens the database connection through
 * HConnection, with optional status feedback. Every status call uses ?., so the parameterless
 * constructor gives a working service with no display. SetupConnectionByName reads the stored
 * string, reconnects and then checks that three required tables exist. SetupConnection connects
 * with a raw string and skips that check. GetExportDumpDate needs an open HConnection.Connection,
 * so it must follow a successful setup call. The add and update methods edit the stored strings,
 * and the status message reports success or failure.
 */
using System;
using System.Data;
using System.Linq;
using LDDC.Common;
using LDDC.Embedded;
using LDDC.Helpers;
using LDDC.Services.Interfaces;

namespace LDDC.Services
{
    public class DbConnectionSetupService
    {
        #region CONSTANTS
        /// <summary>
        /// Shared failure text, shown in the status bar whenever a connect or XML operation fails.
        /// </summary>
        private const string SomethingWentWrongText = "Something went wrong :(";
        #endregion

        #region FIELDS
        private readonly IStatusDisplayService statusDisplayService;
        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// Leaves statusDisplayService null; ConnectionHelper is always created here.
        /// </summary>
        public DbConnectionSetupService()
        {
            ConnectionHelper = new HConnection();
        }
        /// <summary>
        /// Chaining to this() makes sure ConnectionHelper exists before the display service is
        /// stored.
        /// </summary>
        public DbConnectionSetupService(IStatusDisplayService statusDisplayService) : this()
        {
            this.statusDisplayService = statusDisplayService;
        }
        #endregion

        #region PROPERTIES
        public HConnection ConnectionHelper { get; private set; }
        #endregion

        #region METHODS
        public System.Collections.Generic.IEnumerable<string> GetAllConnectionNames()
        {
            return HXml.LoadAllConnectionStringNames();
        }
        public string GetSafeConnectionStringValueByName(string connectionName)
        {
            var connectionValue = HXml.GetConnectionStringValueByName(connectionName);
            // Splitting on ';' keeps every key=value part, including empty ones, in their original
            // order.
            var connectionValueParts = connectionValue.Split(';').ToList();

            // Any part containing "password" in any case, in its key or its value, is dropped;
            // e.g. "Server=a;User Id=b;Password=c" becomes "Server=a;User Id=b".
            return string.Join(
                ";",
                connectionValueParts.Where(part => !part.ToLower().Contains("password")));
        }
        public DateTime? GetExportDumpDate()
        {
            // Checked before the script runs, so no query is attempted without a connection.
            if (HConnection.Connection == null)
            {
                throw new InvalidOperationException(
                    $"DB Connection is not established!");
            }

            var scriptResult = EmbeddedScript.ExecuteScalarScript(EmbeddedScriptNames.GET_EXPORT_DUMP_DATE);

            // Null, DBNull or text that DateTime.TryParse cannot read under the current culture
            // all give null instead of an exception.
            if (scriptResult == null ||
                scriptResult is DBNull ||
                !DateTime.TryParse(scriptResult.ToString(), out DateTime exportDumpDate))
            {
                return null;
            }

            return exportDumpDate;
        }

        public void SetupConnectionByName(string connectionName)
        {
            statusDisplayService?.DisplayStatusMessage($"Connecting to {connectionName}...");
            statusDisplayService?.StartDisplayingProgressSimulation(200);

            try
            {
                var connectionString = HXml.GetConnectionStringValueByName(connectionName);

                // Closing first makes a reconnect replace the earlier connection instead of
                // leaving it open.
                ConnectionHelper.Close();
                ConnectionHelper.Open(connectionString);

                // If the required tables are missing, the connection is closed again before
                // throwing. No invalid connection stays open, and the catch below sets the failure
                // status.
                if (!IsDbStateValid())
                {
                    ConnectionHelper.Close();
                    throw new InvalidOperationException("Database state is not valid!");
                }

                statusDisplayService?.DisplayStatusMessage($"Connected to \"{connectionName}\".");
            }
            catch (Exception)
            {
                statusDisplayService?.DisplayStatusMessage(SomethingWentWrongText);
                throw;
            }
            finally
            {
                statusDisplayService?.StopDisplayingProgressSimulation();
            }
        }
        public void SetupConnection(string connectionString)
        {
            // This flag picks the final message in finally, since this method has no catch and
            // errors go straight to the caller.
            var isConnected = false;

            statusDisplayService?.DisplayStatusMessage($"Connecting to the database...");
            statusDisplayService?.StartDisplayingProgressSimulation(200);

            try
            {
                ConnectionHelper.Close();
                ConnectionHelper.Open(connectionString);

                isConnected = true;
            }
            finally
            {
                statusDisplayService?.StopDisplayingProgressSimulation();

                // The result message is set after the simulation stops, so it is what remains
                // visible.
                statusDisplayService?.DisplayStatusMessage(
                    (isConnected) ?
                    "Connection is established!" :
                    SomethingWentWrongText);
            }
        }

        public void AddConnectionString(string connectionName, string value)
        {
            statusDisplayService?.DisplayStatusMessage($"Adding {connectionName} connection string...");
            // A 100 ms step fills the simulated bar in about 10 seconds, twice as fast as the 200
            // ms used for connecting.
            statusDisplayService?.StartDisplayingProgressSimulation(100);

            try
            {
                HXml.SaveXmlConnectionString(connectionName, value);
                statusDisplayService?.DisplayStatusMessage($"\"{connectionName}\" successfully added.");
            }
            catch
            {
                statusDisplayService?.DisplayStatusMessage(SomethingWentWrongText);
                throw;
            }
            finally
            {
                statusDisplayService?.StopDisplayingProgressSimulation();
            }
        }
        /// <summary>
        /// newConnectionName lets the same call rename the entry as well as change its value.
        /// </summary>
        public void UpdateConnectionStringValueByName(string connectionName, string newConnectionName, string connectionString)
        {
            var isUpdated = false;

            statusDisplayService?.DisplayStatusMessage($"Updating {connectionName} connection string...");
            statusDisplayService?.StartDisplayingProgressSimulation(100);

            try
            {
                HXml.SetConnectionStringValueByName(connectionName, newConnectionName, connectionString);
                isUpdated = true;
            }
            finally
            {
                statusDisplayService?.StopDisplayingProgressSimulation();

                statusDisplayService?.DisplayStatusMessage(
                    isUpdated ? "Updated!" : SomethingWentWrongText);
            }
        }

        /// <summary>
        /// A database is accepted only if all three tables exist; the &amp;&amp; stops at the first
        /// missing one.
        /// </summary>
        private bool IsDbStateValid()
        {
            var tableLddcPolicies = new HTable("lddc_policies");
            var tableLddcPoliciesColumns = new HTable("lddc_policies_columns");
            var tableLddcListItem = new HTable("lddc_list_item");

            return tableLddcPolicies.Exists() &&
                tableLddcPoliciesColumns.Exists() &&
                tableLddcListItem.Exists();
        }
        #endregion
    }
}
