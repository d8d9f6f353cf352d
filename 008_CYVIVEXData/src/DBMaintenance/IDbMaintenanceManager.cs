#region usings


#endregion

namespace CYVIVEX.Data.DBMaintenance
{
    /// <summary>
    /// 
    /// Denotes a class that performs database maintenance 
    /// such as restructuring views, columns etc.
    /// 
    /// </summary>
    public interface IDbMaintenanceManager_V240
    {
        /// <summary>
        /// 
        /// Performs cleanup of columns that are not needed anymore, as well as
        /// tables that store meta properties but lost their meta class. Maintains columns, checks views, etc.
        /// 
        /// </summary>
        bool PerformDatabaseCleanup();

        /// <summary>
        /// 
        /// Performs changes to the database that change the column names to correctly
        /// reflect the culture settings.
        /// 
        /// </summary>
        bool ExecuteLanguageFix();
    }

    /// <summary>
    /// Adds steps that move content and proxy properties into attributes.
    /// </summary>
    public interface IDbMaintenanceManager_V250 : CYVIVEX.Data.DBMaintenance.IDbMaintenanceManager_V240
    {
        bool TransferContentPropertiesToAttributes();

        bool TransferProxyPropertiesToAttributes();
    }

    /// <summary>
    /// Adds purging of deleted records and rebuilding of indexes. Each call returns whether it
    /// succeeded.
    /// </summary>
    public interface IDbMaintenanceManager_V262 : IDbMaintenanceManager_V250
    {
        bool RemoveDeletedRecords();
        bool RecreateDBIndices();
    }
}
