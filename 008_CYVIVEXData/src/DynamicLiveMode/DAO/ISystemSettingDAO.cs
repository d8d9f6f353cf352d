using System.Collections.Generic;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using System.Data.SqlClient;

namespace CYVIVEX.Data.DynamicLiveMode.DAO
{
    /// <summary>
    /// Stored system settings, keyed by an integer.
    /// </summary>
    public interface ISystemSettingDAO
    {
        /// <summary>
        /// Fetch a single tuple from the database
        /// Returns null if the tuple does not exist.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        SystemSettingTuple GetSystemSetting(int key, SqlConnection connection);

        /// <summary>
        /// Fetches all tuples from the database
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        List<SystemSettingTuple> GetAllSettings(SqlConnection connection);

        /// <summary>
        /// Inserts the tuple into DB.
        /// </summary>
        /// <param name="tuple"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        bool InsertSystemSetting(SystemSettingTuple tuple, SqlConnection connection);

        /// <summary>
        /// Updates the tuple
        /// </summary>
        /// <param name="tuple"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        bool UpdateSystemSetting(SystemSettingTuple tuple, SqlConnection connection);
    }
}
