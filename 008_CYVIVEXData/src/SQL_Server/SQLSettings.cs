/*
 * Holds the values of an SQL Server connection: server, database, user, password, and whether
 * Windows authentication is used instead of a user and password.
 */
using CYVIVEX.Data.SQLServer;

namespace CYVIVEX.Data.SQL_Server
{
    public class SQLSettings : ISQLConnectStringSettings
    {
        #region ISQLConnectStringSettings Member

        public string User { get; set; }

        public string Password { get; set; }

        public string DataBase { get; set; }

        public string DataSource { get; set; }

        public bool WindowsAuthentication { get; set; }

        #endregion
    }
}
