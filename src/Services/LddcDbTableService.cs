/*
 * Runs maintenance on one table named at construction, through HTable and embedded SQL scripts.
 * Truncate and Create wrap a single HTable call in the progress simulation and always stop it in
 * finally. UpdateTableRecords picks a fill routine by exact table name. It does nothing beyond its
 * status message when the table is missing or the name is not one of the three handled.
 */
using LDDC.Embedded;
using LDDC.Helpers;
using LDDC.Services.Interfaces;
using System;

namespace LDDC.Services
{
    public class LddcDbTableService
    {
        private readonly IStatusDisplayService statusDisplayService;

        /// <summary>
        /// Bound to tableName once in the constructor; every operation acts on that same table.
        /// </summary>
        private readonly HTable hTable;
        private readonly string tableName;

        public LddcDbTableService(string tableName, IStatusDisplayService statusDisplayService)
        {
            this.statusDisplayService = statusDisplayService;
            this.tableName = tableName;
            hTable = new HTable(this.tableName);
        }

        public void TruncateTable()
        {
            statusDisplayService.DisplayStatusMessage($"Truncating {tableName.ToUpper()} table...");
            statusDisplayService.StartDisplayingProgressSimulation(200);

            try
            {
                hTable.Truncate();
            }
            finally
            {
                statusDisplayService.StopDisplayingProgressSimulation();
            }
        }
        public void Create()
        {
            statusDisplayService.DisplayStatusMessage($"Creating {tableName.ToUpper()} table...");
            statusDisplayService.StartDisplayingProgressSimulation(200);
            
            try
            {
                hTable.Create();
            }
            finally
            {
                statusDisplayService.StopDisplayingProgressSimulation();
            }
        }
        public void UpdateTableRecords()
        {
            statusDisplayService.DisplayStatusMessage($"Updating {tableName.ToUpper()} table records...");

            // A missing table is skipped without an error, leaving only the "Updating" message
            // shown.
            if (hTable.Exists())
            {
                // Case-sensitive exact match: "LDDC_POLICIES" would fall through with no action.
                switch (tableName)
                {
                    case "lddc_policies":
                        UpdatePoliciesFields();
                        break;

                    case "lddc_policies_columns":
                        UpdateColumns();
                        break;

                    case "lddc_list_item":
                        RefreshListItems();
                        break;
                }
            }
        }
        public bool Exists() => hTable.Exists();

        private void UpdatePoliciesFields()
        {
            var fieldFilePaths = Embedded.Embedded.GetResources("SQL.Fields");
            // Sorting makes the scripts run in name order every time; e.g. three files report
            // 33.33%, 66.67% and 100%.
            Array.Sort(fieldFilePaths);

            for (int i = 0; i < fieldFilePaths.Length; i++)
            {
                statusDisplayService.DisplayPercentageProgress(
                    $"Filling up policy fields - {fieldFilePaths[i]}",
                    i + 1,
                    fieldFilePaths.Length);

                EmbeddedScript.ExecuteNonQueryScript(fieldFilePaths[i]);
            }
        }
        private void UpdateColumns()
        {
            HTableColumn.InsertCollection();
        }
        private void RefreshListItems()
        {
            EmbeddedScript.ExecuteNonQueryScript("Table.RefreshLddcListItem");
        }
    }
}
