using System;
using CYVIVEX.Data.SQLServer;
using System.Data.Common;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.DBMaintenance
{
    /// <summary>
    /// Provides functionality for controlling the maintenance of a data base.
    /// </summary>
    /// <version>    Version 2.4.1, 05.10.2012      </version>
    internal class DBMaintenanceManager : DBMaintenanceManager_V262
    {
        #region -------------- constructor --------------
        
        /// <summary>
        /// Adds nothing to DBMaintenanceManager_V262; all maintenance behavior comes from that
        /// base.
        /// </summary>
        public DBMaintenanceManager(SQLDataFactory factory)
            : base(factory)
        {
        }

        #endregion
    }
}
