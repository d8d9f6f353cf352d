using System;
using System.Collections.Generic;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using System.Data.SqlClient;

namespace CYVIVEX.Data.DynamicLiveMode.DAO
{
    /// <summary>
    /// Stored module versions, keyed by Guid.
    /// </summary>
    public interface IModuleVersionDAO
    {
        /// <summary>
        /// Fetch a single tuple from the database
        /// Returns null if the tuple does not exist.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        ModuleVersionTuple GetModuleVersion(Guid key, SqlConnection connection);

        /// <summary>
        /// Fetches all tuples from the database
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        List<ModuleVersionTuple> GetAllVersions(SqlConnection connection);

        /// <summary>
        /// Inserts the tuple into DB.
        /// </summary>
        /// <param name="tuple"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        bool InsertModuleVersion(ModuleVersionTuple tuple, SqlConnection connection);

        /// <summary>
        /// Updates the tuple
        /// </summary>
        /// <param name="tuple"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        bool UpdateModuleVersion(ModuleVersionTuple tuple, SqlConnection connection);
    }
}
