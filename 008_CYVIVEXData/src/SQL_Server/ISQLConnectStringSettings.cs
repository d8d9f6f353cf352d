/*
 * Settings that make up an SQL Server connection string: user, password, database, data source and
 * a Windows authentication flag.
 */
namespace CYVIVEX.Data.SQL_Server
{
    public interface ISQLConnectStringSettings
    {
        string User { get; set; }

        string Password { get; set; }

        string DataBase { get; set; }

        string DataSource { get; set; }

        bool WindowsAuthentication { get; set; }
    }
}
