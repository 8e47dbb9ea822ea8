/*
 * Builds an in-memory catalogue describing every column of a policies table and turns it into SQL.
 * Each entry holds a SQL name and type, a display name, a position, an optional list, and flags
 * for filtering, multiple values and ranges. Initialize must run first: it fills AllColumns
 * through the group methods, sorts by position, and derives the filter and search views from the
 * sorted list. InsertCollection writes one metadata row per column into lddc_policies_columns, and
 * CreatePoliciesTable emits the matching create table statement. Both build their SQL as text and
 * pass it to EmbeddedScript.ExecuteNonQuery, and all state sits in static properties shared by
 * every caller.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LDDC.Embedded;
using LDDC.Enums;
using LDDC.Types;

namespace LDDC.Helpers
{
    /// <summary>
    /// Keeps the column catalogue in static properties, so there is one catalogue per process.
    /// Every caller sees the catalogue that the last Initialize call built.
    /// </summary>
    public static class HTableColumn
    {
        /// <summary>
        /// Full catalogue, sorted by ColumnPosition once Initialize has run, and null before that,
        /// so InsertCollection, CreatePoliciesTable and Add throw NullReferenceException if called
        /// first. Its order becomes the column order of the generated table and the row order of
        /// the metadata insert. The public setter can swap in another list, but FilterColumns and
        /// ColumnsForSearch keep reading the list instance that was in AllColumns when Initialize
        /// built them.
        /// </summary>
        public static List<TableColumn> AllColumns { get; set; }

        /// <summary>
        /// Lazy LINQ view over AllColumns yielding the entries with IsFilter set, in list order. It
        /// is re-evaluated on every enumeration, so later additions or removals on that same list
        /// show up. Enumerating it while the list is being changed throws
        /// InvalidOperationException. With the flags set below, it holds every range column and
        /// most list columns.
        /// </summary>
        public static IEnumerable<TableColumn> FilterColumns { get; set; }

        /// <summary>
        /// Every filter column, followed by the column whose Position is
        /// ColumnPosition.PolicyNumber (the "name" column). That column has IsFilter false, so it
        /// is listed once. If it were made a filter, it would appear in both halves of the
        /// concatenation. Like FilterColumns, this is lazy and re-evaluated on each enumeration.
        /// </summary>
        public static IEnumerable<TableColumn> ColumnsForSearch { get; set; }

        /// <summary>
        /// Rebuilds the catalogue from scratch with a fresh list on each call, so calling it again
        /// replaces earlier entries instead of duplicating them. The group methods run in a fixed
        /// order, but the final order comes from OrderPosition afterwards. The call order only
        /// matters between entries with equal positions, because List.Sort does not keep the order
        /// of equal items.
        /// </summary>
        public static void Initialize()
        {
            // The list must exist before any group method runs, since Add appends straight to
            // AllColumns.
            AllColumns = new List<TableColumn>();
            InitializeNumber();
            InitializeDecimal();
            InitializeString();
            InitializeDate();
            InitializeList();
            // Sorting before the two views are built means the views and both SQL generators all
            // follow ColumnPosition order, not the order in which the group methods added entries.
            OrderPosition();

            // Where reads the AllColumns property once, here, and binds the view to that list
            // object; nothing is filtered until the view is enumerated.
            FilterColumns = AllColumns.Where(c => c.IsFilter);
            // Concat places the policy number column after all filters, so in search order it
            // always comes last, whatever its own position. The Where part matches by Position
            // alone: if two entries shared PolicyNumber, both would be appended.
            ColumnsForSearch = FilterColumns.Concat(AllColumns.Where(c => c.Position == ColumnPosition.PolicyNumber));
        }

        /// <summary>
        /// Writes the whole catalogue into lddc_policies_columns as a single statement: one insert
        /// header followed by one select per column, joined with union all. Initialize must have
        /// run first. If AllColumns were empty, the text would be the insert header alone, with no
        /// rows to insert.
        /// </summary>
        public static void InsertCollection()
        {
            // Marks the first select so it gets no "union all " prefix; every later select needs
            // one so that all the selects form a single union feeding the insert.
            bool isFirst = true;
            StringBuilder sb = new StringBuilder();
            // The order of this column list must match the order of the values in each select
            // below. Changing one side without the other shifts values into the wrong columns.
            sb.AppendLine("insert into lddc_policies_columns (name, type, column_name, column_type, position, list_name, is_filter, has_multiple_values, has_range)");
            // Iterates in position order, so the rows are produced in the same order as the
            // columns of the table built by CreatePoliciesTable.
            foreach (TableColumn c in AllColumns)
            {
                // Trace for hr_month_indexation when it is not first: union all select 'HR Month
                // Indexation','Number','hr_month_indexation','number(2,0)',N,null,1,0,1 from dual,
                // where N is the integer of ColumnPosition.HrMonthIndexation. Type is written as
                // its member name, Position as its integer, and each flag as 1 or 0. A null
                // ListName becomes the bare SQL null rather than a quoted string. Text is placed
                // between single quotes exactly as it stands, and selecting from dual yields
                // exactly one row per column.
                sb.AppendLine($"{(isFirst ? "" : "union all ")}select '{c.Name}','{c.Type}','{c.ColumnName}','{c.ColumnType}',{(int)c.Position},{(c.ListName != null ? $"'{c.ListName.ToString()}'" : "null")},{(c.IsFilter ? 1 : 0)},{(c.HasMultipleValues ? 1 : 0)},{(c.HasRange ? 1 : 0)} from dual");
                // Cleared after the first row, so every remaining select gets the "union all "
                // prefix.
                isFirst = false;
            }

            // Runs the assembled text in one call. There is no try/catch here, so any exception
            // from EmbeddedScript.ExecuteNonQuery reaches the caller.
            EmbeddedScript.ExecuteNonQuery(sb.ToString());
        }

        /// <summary>
        /// Emits the DDL for lddc_policies with one column per catalogue entry, in position order,
        /// using ColumnName and ColumnType verbatim. It adds a primary key on entity_id and a
        /// unique constraint on version_id, each backed by a named index created in the same
        /// statement. Initialize must run first. If the table already exists, the database rejects
        /// the create.
        /// </summary>
        public static void CreatePoliciesTable()
        {
            // Picks four spaces for the first column and "  , " for each later one. This
            // leading-comma layout means no column line ends in a comma, so the constraint line
            // can follow without special handling.
            bool isFirst = true;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("create table lddc_policies (");
            foreach (TableColumn c in AllColumns)
            {
                // Trace for version_id, not first: "  , version_id number(10,0)". Only the entry
                // whose ColumnName is exactly entity_id gets the primary key clause, which creates
                // the index entity_id_idx. If that column name changed, the table would be created
                // with no primary key and no error.
                sb.AppendLine($"{(isFirst ? "    " : "  , ")}{c.ColumnName} {c.ColumnType}{(c.ColumnName == "entity_id" ? " primary key using index (create index entity_id_idx on lddc_policies (entity_id))" : "")}");
                isFirst = false;
            }
            // Goes after every column definition, and its leading comma separates it from the last
            // one. It names version_id literally, so the catalogue must contain that column;
            // InitializeNumber adds it. If AllColumns were empty, the body would start with this
            // comma.
            sb.AppendLine("  , constraint u_version_id unique (version_id) using index (create index version_id_idx on lddc_policies (version_id))");
            sb.AppendLine(")");

            // Runs the DDL in one call. Any exception from EmbeddedScript.ExecuteNonQuery
            // propagates to the caller.
            EmbeddedScript.ExecuteNonQuery(sb.ToString());
        }

        /// <summary>
        /// Adds the whole-number columns. A number(p,0) type stores no fractional digits and at
        /// most p digits. For example, number(10,0) holds values up to 9999999999 in magnitude, and
        /// number(2,0) holds -99 to 99.
        /// </summary>
        private static void InitializeNumber()
        {
            // The ColumnName "entity_id" is matched literally in CreatePoliciesTable to attach the
            // primary key, so renaming it here silently drops the key. It is not a filter or range
            // column.
            Add(new TableColumn
            {
                ColumnName = "entity_id",
                ColumnType = "number(10,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "Entity ID",
                Position = ColumnPosition.EntityId,
                Type = Enums.ColumnType.Number
            });
            // "version_id" is written literally into the unique constraint line of
            // CreatePoliciesTable, so renaming it here breaks the generated create table
            // statement.
            Add(new TableColumn
            {
                ColumnName = "version_id",
                ColumnType = "number(10,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "Version ID",
                Position = ColumnPosition.VersionId,
                Type = Enums.ColumnType.Number
            });
            // number(5,0) caps values at 99999 in magnitude. Like the two ID columns above, it is
            // neither a filter nor a range column.
            Add(new TableColumn
            {
                ColumnName = "period_entity_id",
                ColumnType = "number(5,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "Period Entity ID",
                Position = ColumnPosition.PeriodEntityId,
                Type = Enums.ColumnType.Number
            });
            // Same number(5,0) limit as period_entity_id. It is excluded from FilterColumns and
            // ColumnsForSearch but still becomes a table column and a metadata row.
            Add(new TableColumn
            {
                ColumnName = "test_case",
                ColumnType = "number(5,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "Test Case NR",
                Position = ColumnPosition.TestCase,
                Type = Enums.ColumnType.Number
            });
            // First range filter: HasRange and IsFilter are set together here, and every column in
            // this file with HasRange also has IsFilter, so each range column appears in
            // FilterColumns. number(2,0) limits stored values to -99 through 99.
            Add(new TableColumn
            {
                ColumnName = "hr_month_indexation",
                ColumnType = "number(2,0)",
                HasMultipleValues = false,
                HasRange = true,
                IsFilter = true,
                ListName = null,
                Name = "HR Month Indexation",
                Position = ColumnPosition.HrMonthIndexation,
                Type = Enums.ColumnType.Number
            });
            // Same flags and number(2,0) type as hr_month_indexation, so both are range filters
            // with identical limits.
            Add(new TableColumn
            {
                ColumnName = "lilas_month_revalorization",
                ColumnType = "number(2,0)",
                HasMultipleValues = false,
                HasRange = true,
                IsFilter = true,
                ListName = null,
                Name = "LILAS Month Revalorization",
                Position = ColumnPosition.LilasMonthRevalorization,
                Type = Enums.ColumnType.Number
            });
        }

        /// <summary>
        /// Adds the amount columns. All 21 use number(9,2): two fractional digits and at most seven
        /// integer digits, so the largest value is 9999999.99. The database rounds extra decimals
        /// to two places and rejects larger integer parts. Five of them are range filters.
        /// </summary>
        private static void InitializeDecimal()
        {
            // One of the five decimal range filters, along with the INS/SND theorical surrender
            // and the INS/SND total capital columns.
            Add(new TableColumn
            {
                ColumnName = "total_premiums",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = true,
                IsFilter = true,
                ListName = null,
                Name = "Total Premiums",
                Position = ColumnPosition.TotalPremiums,
                Type = Enums.ColumnType.Decimal
            });
            // Display-only: with IsFilter false it is absent from FilterColumns and
            // ColumnsForSearch, yet it still becomes a table column and a metadata row. The same
            // holds for every decimal column below that has both flags false.
            Add(new TableColumn
            {
                ColumnName = "premium_death",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "Premium Death",
                Position = ColumnPosition.PremiumDeath,
                Type = Enums.ColumnType.Decimal
            });
            Add(new TableColumn
            {
                ColumnName = "premium_support",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "Premium Support",
                Position = ColumnPosition.PremiumSupport,
                Type = Enums.ColumnType.Decimal
            });
            Add(new TableColumn
            {
                ColumnName = "premium_support_capital",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "Premium Support Capital",
                Position = ColumnPosition.PremiumSupportCapital,
                Type = Enums.ColumnType.Decimal
            });
            Add(new TableColumn
            {
                ColumnName = "total_paid_premiums",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "Total Paid Premiums",
                Position = ColumnPosition.TotalPaidPremiums,
                Type = Enums.ColumnType.Decimal
            });
            Add(new TableColumn
            {
                ColumnName = "account_balance",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "Account Balance",
                Position = ColumnPosition.AccountBalance,
                Type = Enums.ColumnType.Decimal
            });
            Add(new TableColumn
            {
                ColumnName = "provision_surrender",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "Provision Surrender",
                Position = ColumnPosition.ProvisionSurrender,
                Type = Enums.ColumnType.Decimal
            });
            // The INS and SND theorical surrender columns share identical flags and type, so they
            // come out as a matching pair in FilterColumns.
            Add(new TableColumn
            {
                ColumnName = "ins_theorical_surrender",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = true,
                IsFilter = true,
                ListName = null,
                Name = "INS Theorical Surrender",
                Position = ColumnPosition.InsTheoricalSurrender,
                Type = Enums.ColumnType.Decimal
            });
            Add(new TableColumn
            {
                ColumnName = "snd_theorical_surrender",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = true,
                IsFilter = true,
                ListName = null,
                Name = "SND Theorical Surrender",
                Position = ColumnPosition.SndTheoricalSurrender,
                Type = Enums.ColumnType.Decimal
            });
            // The INS/SND paid-up value pair is display-only and stored as number(9,2).
            Add(new TableColumn
            {
                ColumnName = "ins_paid_up_value",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "INS PaidUp Value",
                Position = ColumnPosition.InsPaidUpValue,
                Type = Enums.ColumnType.Decimal
            });
            Add(new TableColumn
            {
                ColumnName = "snd_paid_up_value",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "SND PaidUp Value",
                Position = ColumnPosition.SndPaidUpValue,
                Type = Enums.ColumnType.Decimal
            });
            // Both penalty columns are display-only number(9,2) amounts, with no list and no
            // range.
            Add(new TableColumn
            {
                ColumnName = "min_surrender_penalty",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "Min Surrender Penalty",
                Position = ColumnPosition.MinSurrenderPenalty,
                Type = Enums.ColumnType.Decimal
            });
            Add(new TableColumn
            {
                ColumnName = "surrender_penalty",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "Surrender Penalty",
                Position = ColumnPosition.SurrenderPenalty,
                Type = Enums.ColumnType.Decimal
            });
            // Together with snd_total_capital, this forms the last pair of decimal range filters;
            // both use the same number(9,2) limits.
            Add(new TableColumn
            {
                ColumnName = "ins_total_capital",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = true,
                IsFilter = true,
                ListName = null,
                Name = "INS Total Capital",
                Position = ColumnPosition.InsTotalCapital,
                Type = Enums.ColumnType.Decimal
            });
            Add(new TableColumn
            {
                ColumnName = "snd_total_capital",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = true,
                IsFilter = true,
                ListName = null,
                Name = "SND Total Capital",
                Position = ColumnPosition.SndTotalCapital,
                Type = Enums.ColumnType.Decimal
            });
            // The profit columns, both last-year and total for INS and SND, are all display-only
            // amounts.
            Add(new TableColumn
            {
                ColumnName = "ins_last_year_profit",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "INS Last Year Profit",
                Position = ColumnPosition.InsLastYearProfit,
                Type = Enums.ColumnType.Decimal
            });
            Add(new TableColumn
            {
                ColumnName = "snd_last_year_profit",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "SND Last Year Profit",
                Position = ColumnPosition.SndLastYearProfit,
                Type = Enums.ColumnType.Decimal
            });
            Add(new TableColumn
            {
                ColumnName = "ins_total_profit",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "INS Total Profit",
                Position = ColumnPosition.InsTotalProfit,
                Type = Enums.ColumnType.Decimal
            });
            Add(new TableColumn
            {
                ColumnName = "snd_total_profit",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "SND Total Profit",
                Position = ColumnPosition.SndTotalProfit,
                Type = Enums.ColumnType.Decimal
            });
            // Like capital_assistance_capital below, this is a display-only number(9,2) amount.
            Add(new TableColumn
            {
                ColumnName = "pension_capital",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "Pension Capital",
                Position = ColumnPosition.PensionCapital,
                Type = Enums.ColumnType.Decimal
            });
            Add(new TableColumn
            {
                ColumnName = "capital_assistance_capital",
                ColumnType = "number(9,2)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "Capital Assistance Capital",
                Position = ColumnPosition.CapitalAssistanceCapital,
                Type = Enums.ColumnType.Decimal
            });
        }

        /// <summary>
        /// Adds the text columns. varchar2(n) caps each stored value at length n: 12 for name and
        /// 20 for sepa_reference. Neither column is a filter.
        /// </summary>
        private static void InitializeString()
        {
            // Carries ColumnPosition.PolicyNumber, which is how Initialize picks it for
            // ColumnsForSearch even though IsFilter is false. Giving it another Position would
            // drop it from search without any error.
            Add(new TableColumn
            {
                ColumnName = "name",
                ColumnType = "varchar2(12)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "Name",
                Position = ColumnPosition.PolicyNumber,
                Type = Enums.ColumnType.String
            });
            // Stored as varchar2(20). It is not a filter and does not carry PolicyNumber, so it
            // appears in neither FilterColumns nor ColumnsForSearch.
            Add(new TableColumn
            {
                ColumnName = "sepa_reference",
                ColumnType = "varchar2(20)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "SEPA Reference",
                Position = ColumnPosition.SepaReference,
                Type = Enums.ColumnType.String
            });
        }

        /// <summary>
        /// Adds seven columns of SQL type date. Only ins_birth_date is a filter; the others just
        /// become table columns and metadata rows.
        /// </summary>
        private static void InitializeDate()
        {
            // Display-only date column, with no list and no range.
            Add(new TableColumn
            {
                ColumnName = "hol_birth_date",
                ColumnType = "date",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "HOL Birth Year",
                Position = ColumnPosition.HolBirthYear,
                Type = Enums.ColumnType.Date
            });
            // Both effect-date columns are display-only dates with identical flags.
            Add(new TableColumn
            {
                ColumnName = "ins_effect_date",
                ColumnType = "date",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "INS Effect Date",
                Position = ColumnPosition.InsEffectDate,
                Type = Enums.ColumnType.Date
            });
            // The only date column with IsFilter and HasRange set, and so the only date in
            // FilterColumns.
            Add(new TableColumn
            {
                ColumnName = "ins_birth_date",
                ColumnType = "date",
                HasMultipleValues = false,
                HasRange = true,
                IsFilter = true,
                ListName = null,
                Name = "INS Birth Year",
                Position = ColumnPosition.InsBirthYear,
                Type = Enums.ColumnType.Date
            });
            Add(new TableColumn
            {
                ColumnName = "snd_effect_date",
                ColumnType = "date",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "SND Effect Date",
                Position = ColumnPosition.SndEffectDate,
                Type = Enums.ColumnType.Date
            });
            Add(new TableColumn
            {
                ColumnName = "snd_birth_date",
                ColumnType = "date",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "SND Birth Year",
                Position = ColumnPosition.SndBirthYear,
                Type = Enums.ColumnType.Date
            });
            // The INS and SND payment-end columns are both display-only dates.
            Add(new TableColumn
            {
                ColumnName = "ins_pay_end_date",
                ColumnType = "date",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "INS Payment End Year",
                Position = ColumnPosition.InsPaymentEndYear,
                Type = Enums.ColumnType.Date
            });
            Add(new TableColumn
            {
                ColumnName = "snd_pay_end_date",
                ColumnType = "date",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = null,
                Name = "SND Payment End Year",
                Position = ColumnPosition.SndPaymentEndYear,
                Type = Enums.ColumnType.Date
            });
        }

        /// <summary>
        /// Adds the list-backed columns, each storing a code whose meaning comes from the list in
        /// ListName. ListName is set for every entry here and null for every entry added elsewhere.
        /// The numeric precision caps the code: number(1,0) allows one digit (-9 to 9), so wider
        /// code sets use number(2,0), number(4,0) or number(6,0). Four of these columns are not
        /// filters.
        /// </summary>
        private static void InitializeList()
        {
            // A single-digit list code; it is a filter but not a range.
            Add(new TableColumn
            {
                ColumnName = "entity_status",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.EntityStatus,
                Name = "Entity Status",
                Position = ColumnPosition.EntityStatus,
                Type = Enums.ColumnType.List
            });
            // Stored as number(6,0), so codes up to 999999 fit, the widest of the list columns.
            Add(new TableColumn
            {
                ColumnName = "product",
                ColumnType = "number(6,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.Product,
                Name = "Product",
                Position = ColumnPosition.Product,
                Type = Enums.ColumnType.List
            });
            // Stored as number(4,0), so codes up to 9999 fit.
            Add(new TableColumn
            {
                ColumnName = "tariff_code",
                ColumnType = "number(4,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.TariffCode,
                Name = "Tariff Code",
                Position = ColumnPosition.TariffCode,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "source_creation",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.SourceCreation,
                Name = "Source Creation",
                Position = ColumnPosition.SourceCreation,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "distribution_group",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.DistributionGroup,
                Name = "Distribution Group",
                Position = ColumnPosition.DistributionGroup,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "policy_type",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.PolicyType,
                Name = "Policy Type",
                Position = ColumnPosition.PolicyType,
                Type = Enums.ColumnType.List
            });
            // The first of many columns that share List.YesNo. Sharing a list only shares the
            // ListName text written into the metadata row; each column still gets its own table
            // column.
            Add(new TableColumn
            {
                ColumnName = "ins_pay_premiums",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "INS Pay Premiums",
                Position = ColumnPosition.InsPayPremiums,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "tax_system_type",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.TaxSystemType,
                Name = "Tax System Type",
                Position = ColumnPosition.TaxSystemType,
                Type = Enums.ColumnType.List
            });
            // Written as number(1) rather than number(1,0), but in SQL number(1) has scale 0, so
            // the generated column matches the other one-digit list columns.
            Add(new TableColumn
            {
                ColumnName = "revalorization",
                ColumnType = "number(1)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "Revalorization",
                Position = ColumnPosition.Revalorization,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "language",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.Language,
                Name = "Language",
                Position = ColumnPosition.Language,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "payment_method",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.PaymentMethod,
                Name = "Payment Method",
                Position = ColumnPosition.PaymentMethod,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "payment_frequency",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.PaymentFrequency,
                Name = "Payment Frequency",
                Position = ColumnPosition.PaymentFrequency,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "insured_heads",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.InsuredHeads,
                Name = "Insured Heads",
                Position = ColumnPosition.InsuredHeads,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "insured_children",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "Insured Children",
                Position = ColumnPosition.InsuredChildren,
                Type = Enums.ColumnType.List
            });
            // One of four list columns with IsFilter false (the others are ins_is_dead,
            // snd_is_dead and assistance_type), so it never appears in FilterColumns.
            Add(new TableColumn
            {
                ColumnName = "warranty_death",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = List.YesNo,
                Name = "Warranty Death",
                Position = ColumnPosition.WarrantyDeath,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "warranty_pension",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "Warranty Pension",
                Position = ColumnPosition.WarrantyPension,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "pension_payment_date_expired",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "Pension Payment Date Expired",
                Position = ColumnPosition.PensionPaymentDateExpired,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "waiver_of_premium",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "Waiver Of Premium",
                Position = ColumnPosition.WaiverOfPremium,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "after_care_activated",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "After Care Activated",
                Position = ColumnPosition.AfterCareActivated,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "warranty_assistance",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "Warranty Assistance",
                Position = ColumnPosition.WarrantyAssistance,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "warranty_assistance_capital",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "Warranty Assistance Capital",
                Position = ColumnPosition.WarrantyAssistanceCapital,
                Type = Enums.ColumnType.List
            });
            // Also uses number(1), equivalent to number(1,0); the same applies to
            // warranty_assis_idx_pct below.
            Add(new TableColumn
            {
                ColumnName = "warranty_death_idx_pct",
                ColumnType = "number(1)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "Warranty Death Indexation Percentage",
                Position = ColumnPosition.WarrantyDeathIdxPct,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "warranty_assis_idx_pct",
                ColumnType = "number(1)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "Warranty Assistance Indexation Percentage",
                Position = ColumnPosition.WarrantyAssisIdxPct,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "warranty_acra",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "Warranty ACRA",
                Position = ColumnPosition.WarrantyAcra,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "warranty_acrac",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "Warranty ACRAC",
                Position = ColumnPosition.WarrantyAcrac,
                Type = Enums.ColumnType.List
            });
            // number(2,0) admits two-digit codes, unlike the one-digit YesNo columns.
            Add(new TableColumn
            {
                ColumnName = "policy_status",
                ColumnType = "number(2,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.PolicyStatus,
                Name = "Policy Status",
                Position = ColumnPosition.PolicyStatus,
                Type = Enums.ColumnType.List
            });
            // The INS and SND cover state columns share List.CoverState and use number(2,0).
            Add(new TableColumn
            {
                ColumnName = "ins_cover_state",
                ColumnType = "number(2,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.CoverState,
                Name = "INS Cover State",
                Position = ColumnPosition.InsCoverState,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "snd_cover_state",
                ColumnType = "number(2,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.CoverState,
                Name = "SND Cover State",
                Position = ColumnPosition.SndCoverState,
                Type = Enums.ColumnType.List
            });
            // The INS and SND beneficiary columns share List.BeneficiaryType and are both
            // single-digit filters.
            Add(new TableColumn
            {
                ColumnName = "ins_beneficiary",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.BeneficiaryType,
                Name = "INS Beneficiary",
                Position = ColumnPosition.InsBeneficiary,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "snd_beneficiary",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.BeneficiaryType,
                Name = "SND Beneficiary",
                Position = ColumnPosition.SndBeneficiary,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "ak_level",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.AKLevel,
                Name = "AK Level",
                Position = ColumnPosition.AkLevel,
                Type = Enums.ColumnType.List
            });
            // The only column with HasMultipleValues set, and the only list column held as text
            // (varchar2(100)) rather than a number. Its stored value has room for more than one
            // code, within 100 characters.
            Add(new TableColumn
            {
                ColumnName = "running_files",
                ColumnType = "varchar2(100)",
                HasMultipleValues = true,
                HasRange = false,
                IsFilter = true,
                ListName = List.Process,
                Name = "Running Files",
                Position = ColumnPosition.RunningFiles,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "legal_beneficiaries",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "Legal Beneficiaries",
                Position = ColumnPosition.LegalBeneficiaries,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "hol_opt_in",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "HOL Opt In",
                Position = ColumnPosition.HolOptIn,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "hol_is_dead",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "HOL Is Dead",
                Position = ColumnPosition.HolIsDead,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "ins_life_correction",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "INS Life Correction",
                Position = ColumnPosition.InsLifeCorrection,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "ins_waiting_period",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "INS Waiting Period",
                Position = ColumnPosition.InsWaitingPeriod,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "snd_life_correction",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "SND Life Correction",
                Position = ColumnPosition.SndLifeCorrection,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "snd_waiting_period",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "SND Waiting Period",
                Position = ColumnPosition.SndWaitingPeriod,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "ins_indexation",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "INS Indexation",
                Position = ColumnPosition.InsIndexation,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "ins_pay_undertaker",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "INS Pay Undertaker",
                Position = ColumnPosition.InsPayUndertaker,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "snd_pay_undertaker",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "SND Pay Undertaker",
                Position = ColumnPosition.SndPayUndertaker,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "ins_paid_settlements",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "INS Paid Settlements",
                Position = ColumnPosition.InsPaidSettlements,
                Type = Enums.ColumnType.List
            });
            // Not a filter, unlike most YesNo columns. snd_is_dead below is set up the same way.
            Add(new TableColumn
            {
                ColumnName = "ins_is_dead",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = List.YesNo,
                Name = "INS Is Dead",
                Position = ColumnPosition.InsIsDead,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "snd_indexation",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "SND Indexation",
                Position = ColumnPosition.SndIndexation,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "snd_paid_settlements",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "SND Paid Settlements",
                Position = ColumnPosition.SndPaidSettlements,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "snd_is_dead",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = List.YesNo,
                Name = "SND Is Dead",
                Position = ColumnPosition.SndIsDead,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "snd_pay_premiums",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "SND Pay Premiums",
                Position = ColumnPosition.SndPayPremiums,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "hol_is_payer",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "HOL Is Payer",
                Position = ColumnPosition.HolIsPayer,
                Type = Enums.ColumnType.List
            });
            // number(2,0) allows two-digit codes for List.PaymentDay.
            Add(new TableColumn
            {
                ColumnName = "payment_day",
                ColumnType = "number(2,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.PaymentDay,
                Name = "Payment Day",
                Position = ColumnPosition.PaymentDay,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "bank_account_exists",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "Bank Account Exists",
                Position = ColumnPosition.BankAccountExists,
                Type = Enums.ColumnType.List
            });
            // Has its own list and IsFilter false, so it is kept out of FilterColumns.
            Add(new TableColumn
            {
                ColumnName = "assistance_type",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = false,
                ListName = List.AssistanceType,
                Name = "Assistance Type",
                Position = ColumnPosition.AssistanceType,
                Type = Enums.ColumnType.List
            });
            // ins_exists and snd_exists close the list group. Both are YesNo filters, and because
            // of the sort they need not come last in the final order.
            Add(new TableColumn
            {
                ColumnName = "ins_exists",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "INS Exists",
                Position = ColumnPosition.InsExists,
                Type = Enums.ColumnType.List
            });
            Add(new TableColumn
            {
                ColumnName = "snd_exists",
                ColumnType = "number(1,0)",
                HasMultipleValues = false,
                HasRange = false,
                IsFilter = true,
                ListName = List.YesNo,
                Name = "SND Exists",
                Position = ColumnPosition.SndExists,
                Type = Enums.ColumnType.List
            });
        }

        /// <summary>
        /// Appends with no check for a repeated ColumnName or Position. A repeated ColumnName would
        /// put the same column twice in the create table statement, which the database rejects.
        /// AllColumns must already hold the list created by Initialize.
        /// </summary>
        private static void Add(TableColumn tableColumn)
        {
            AllColumns.Add(tableColumn);
        }

        /// <summary>
        /// Sorts AllColumns in place, ascending by the integer value of Position; for example,
        /// positions 7, 2, 9 become 2, 7, 9. List.Sort does not preserve the order of equal items,
        /// so entries with the same position may come out in either order.
        /// </summary>
        private static void OrderPosition()
        {
            // Comparing the cast integers orders entries by the numeric values of ColumnPosition,
            // not by the order in which they were added.
            AllColumns.Sort((x, y) => ((int)x.Position).CompareTo((int)y.Position));
        }
    }
}
