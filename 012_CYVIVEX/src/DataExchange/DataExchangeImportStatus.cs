namespace CYVIVEX.DataExchange
{
    /// <summary>
    /// error sits at 100, apart from the normal outcomes.
    /// </summary>
    public enum DataExchangeImportStatus
    {
        undefined,
        created,
        updated,
        skipped,

        error = 100,
        /// <summary>
        /// Names the data layer (008) uses.
        /// </summary>
        Imported = created,
        Updated = updated,
        NotModified = skipped
    }
}
