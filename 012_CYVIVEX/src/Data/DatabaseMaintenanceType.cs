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
         RebuildTableIndices
    }
}
