namespace LDDC.Common
{
    /// <summary>
    /// Defines all names of embedded script used during executions.
    /// </summary>
    public static class EmbeddedScriptNames
    {
        /// <summary>
        /// Resource name of the embedded SQL script; must match the embedded file name exactly.
        /// </summary>
        public const string GET_EXPORT_DUMP_DATE = "GetExportDumpDate.sql";
    }
}
