using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.SQLServer;

namespace CYVIVEX.Data.DynamicLiveMode.DAO
{
    /// <summary>
    /// Data access object for the table UST_SYSTEMSETTINGS, which holds one text value per
    /// SystemSettings key in the property columns PR_KEY and PR_VALUE.
    /// </summary>
    public class SystemSettingDAO : ISystemSettingDAO
    {
        public const string SYSTEM_SETTING_TABLE_NAME = "UST_SYSTEMSETTINGS";
        /// <summary>Property columns carry the PR_ prefix of the column name manager.</summary>
        public const string KEY_COLUMN_NAME = "PR_" + Constants.SYSTEMSETTING_KEY_PROPERTY_NAME;
        public const string VALUE_COLUMN_NAME = "PR_" + Constants.SYSTEMSETTING_VALUE_PROPERTY_NAME;

        private const string SELECT_ALL_COMMAND = "SELECT [" + KEY_COLUMN_NAME + "], [" + VALUE_COLUMN_NAME + "] FROM " + SYSTEM_SETTING_TABLE_NAME;
        private const string SELECT_COMMAND = SELECT_ALL_COMMAND + " WHERE [" + KEY_COLUMN_NAME + "] = @" + KEY_COLUMN_NAME;
        private const string INSERT_COMMAND = "INSERT INTO " + SYSTEM_SETTING_TABLE_NAME
            + " ([" + KEY_COLUMN_NAME + "], [" + VALUE_COLUMN_NAME + "]) VALUES (@" + KEY_COLUMN_NAME + ", @" + VALUE_COLUMN_NAME + ")";
        private const string UPDATE_COMMAND = "UPDATE " + SYSTEM_SETTING_TABLE_NAME
            + " SET [" + VALUE_COLUMN_NAME + "] = @" + VALUE_COLUMN_NAME
            + " WHERE [" + KEY_COLUMN_NAME + "] = @" + KEY_COLUMN_NAME;

        public SystemSettingDAO(SQLDataProvider dataProvider)
        {
            // Nothing is created or checked here; every method expects an open connection on which
            // UST_SYSTEMSETTINGS exists.
            DataProvider = dataProvider;
        }

        private SQLDataProvider DataProvider { get; set; }

        /// <summary>
        /// Returns null when the key has no row.
        /// </summary>
        public SystemSettingTuple GetSystemSetting(int key, SqlConnection connection)
        {
            var cmd = new SqlCommand(SELECT_COMMAND, connection);
            cmd.Parameters.Add(new SqlParameter("@" + KEY_COLUMN_NAME, SqlDbType.Int) { Value = key });
            List<SystemSettingTuple> tuples = Read(cmd);
            return tuples.Count > 0 ? tuples[0] : null;
        }

        public List<SystemSettingTuple> GetAllSettings(SqlConnection connection)
        {
            return Read(new SqlCommand(SELECT_ALL_COMMAND, connection));
        }

        public bool InsertSystemSetting(SystemSettingTuple tuple, SqlConnection connection)
        {
            return CreateCommand(INSERT_COMMAND, tuple, connection).ExecuteNonQuery() > 0;
        }

        /// <summary>
        /// False when the key has no row; no row is created here.
        /// </summary>
        public bool UpdateSystemSetting(SystemSettingTuple tuple, SqlConnection connection)
        {
            return CreateCommand(UPDATE_COMMAND, tuple, connection).ExecuteNonQuery() > 0;
        }

        /// <summary>
        /// A NULL value is read as null.
        /// </summary>
        private static List<SystemSettingTuple> Read(SqlCommand cmd)
        {
            var result = new List<SystemSettingTuple>();
            using (IDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    result.Add(new SystemSettingTuple
                    {
                        Key = reader.GetInt32(0),
                        Value = reader.IsDBNull(1) ? null : reader.GetString(1)
                    });
                }
            }
            return result;
        }

        private static SqlCommand CreateCommand(string commandText, SystemSettingTuple tuple, SqlConnection connection)
        {
            var command = new SqlCommand(commandText, connection);
            command.Parameters.Add(new SqlParameter("@" + KEY_COLUMN_NAME, SqlDbType.Int) { Value = tuple.Key });
            command.Parameters.Add(new SqlParameter("@" + VALUE_COLUMN_NAME, SqlDbType.NVarChar, -1) { Value = (object)tuple.Value ?? DBNull.Value });
            return command;
        }
    }
}
