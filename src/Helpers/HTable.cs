/*
 * Wraps one of three known LDDC tables by name, creates or truncates it with embedded scripts, and
 * caches whether it exists. The policies table is built only once the columns table exists, so the
 * columns table must be created first. Other names are accepted, but Create and Truncate do
 * nothing for them.
 */
using LDDC.Embedded;
using Oracle.DataAccess.Client;

namespace LDDC.Helpers
{
    public class HTable
    {
        //private members
        private readonly string _name;
        /// <summary>
        /// Existence cache: null until first checked. Exists() fills it and Create refreshes it;
        /// nothing else changes it.
        /// </summary>
        private bool? exists = null;

        //ctor
        public HTable(string name)
        {
            _name = name;
        }

        public void Create()
        {
            if (!Exists())
            {
                switch (_name)
                {
                    case LDDC_POLICIES:
                        // Without the columns table the policies table is skipped, and the
                        // re-check below leaves exists false.
                        if (Exists(LDDC_POLICIES_COLUMNS))
                        {
                            HTableColumn.CreatePoliciesTable();
                        }
                        break;

                    case LDDC_POLICIES_COLUMNS:
                        EmbeddedScript.ExecuteNonQueryScript("Table.CreateColumns");
                        break;

                    case LDDC_LIST_ITEM:
                        EmbeddedScript.ExecuteNonQueryScript("Table.CreateLddcListItem");
                        break;

                    default:
                        break;
                }

                //caching what was really created
                exists = Exists(_name);
            }            
        }

        public bool Exists()
        {
            if (!exists.HasValue)//not cached yet, lets check
            {
                exists = Exists(_name);
            }

            return exists.Value;
        }

        /// <summary>
        /// Runs the Table.ExistsTable script with tableName bound to the parameter called name, and
        /// bypasses the cache. Any non-null result counts as existing, while no row gives null.
        /// </summary>
        public bool Exists(string tableName)
        {
            using (OracleCommand checkTable = new OracleCommand()
            {
                CommandText = EmbeddedScript.ExecuteQueryScript("Table.ExistsTable"),
                Connection = HConnection.Connection
            })
            {
                checkTable.Parameters.Add(new OracleParameter()
                {
                    ParameterName = "name",
                    Value = tableName
                });


                return checkTable.ExecuteScalar() != null;
            }
        }

        public void Truncate()
        {
            // This uses the cached existence, so a table dropped after the first check is still
            // treated as present.
            if (Exists())
            {
                switch (_name)
                {
                    case LDDC_POLICIES:
                        EmbeddedScript.ExecuteNonQueryScript("Table.TruncatePolicies");
                        break;

                    case LDDC_POLICIES_COLUMNS:
                        EmbeddedScript.ExecuteNonQueryScript("Table.TruncateColumns");
                        break;

                    case LDDC_LIST_ITEM:
                        EmbeddedScript.ExecuteNonQueryScript("Table.TruncateLddcListItem");
                        break;

                    default:
                        break;
                }
            }
        }

        //consts
        public const string LDDC_POLICIES = "lddc_policies";
        public const string LDDC_POLICIES_COLUMNS = "lddc_policies_columns";
        public const string LDDC_LIST_ITEM = "lddc_list_item";
    }
}
