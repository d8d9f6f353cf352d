namespace CYVIVEX.Data
{
    /// <summary>
    /// Values may be persisted or passed around by number, so new kinds go at the end.
    /// </summary>
    public enum DatabaseMaintenanceType
    {
         undefined,
         LanguageFix,
         ValidationPropertyFix,
         ConvertValidationTSToAttribute,
         DatabaseCleanup,
         ConvertProxyDataToAttribute,
         RemoveDeletedRecords,
         RebuildTableIndices,

         /// <summary>
         /// Names the classic data factory (008) uses for the members above.
         /// </summary>
         dbmNotValid = undefined,
         dbmLanguageFix = LanguageFix,
         dbmCleanupDatabase = DatabaseCleanup,
         dbmTransferContentProperties = ConvertValidationTSToAttribute,
         dbmTransferProxyProperties = ConvertProxyDataToAttribute,
         dbmRemoveDeletedRecords = RemoveDeletedRecords,
         dbmRecreateDBIndices = RebuildTableIndices,

         /// <summary>
         /// A new kind after the others: the classic factory's delete of live mode classes, which it
         /// reports done without work.
         /// </summary>
         dbmDeleteLiveModeClasses = RebuildTableIndices + 1
    }
}
