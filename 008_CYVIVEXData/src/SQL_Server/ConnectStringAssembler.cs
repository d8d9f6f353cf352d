/*
 * Turns ISQLConnectStringSettings into SQL Server connection-string text and back again.
 * GetConnectString writes Data Source and Initial Catalog, then adds either integrated security or
 * a user ID and password. DeAssembleSettings splits the text into semicolon-separated key=value
 * pairs and copies the keys it knows into a new SQLSettings.
 */
using System;
using System.Data.SqlClient;
using CYVIVEX.Data.SQLServer;

namespace CYVIVEX.Data.SQL_Server
{
    public static class ConnectStringAssembler
    {
        /// <summary>
        /// Get the Connectstring
        /// </summary>
        /// <param name="settings">The ConnectStringSettings</param>
        /// <param name="hidePassword">Should password be hidden. default is false</param>
        /// <returns>The Connectstring</returns>
        public static string GetConnectString(ISQLConnectStringSettings settings, bool hidePassword = false)
        {
            // Server and database names are inserted as they are, with no quoting.
            string sDataSource = string.Format("Data Source={0};Initial Catalog={1};", settings.DataSource, settings.DataBase);

            if (settings.WindowsAuthentication)
            {
                sDataSource += "Integrated Security=SSPI;";
            }
            else
            {
                // With hidePassword the real password is replaced by five asterisks, so the result
                // can be shown without revealing it.
                string sPassword = (hidePassword) ? "*****" : settings.Password;
                // The builder writes the User ID and Password keywords and quotes values where it
                // needs to. A null user or password becomes empty.
                SqlConnectionStringBuilder credentials = new SqlConnectionStringBuilder();
                credentials.UserID = settings.User ?? string.Empty;
                credentials.Password = sPassword ?? string.Empty;
                sDataSource += credentials.ConnectionString;
            }
            return sDataSource;
        }
        /// <summary>
        /// Deassemble connect string to Settings
        /// </summary>
        /// <param name="connectString">The connectstring</param>
        /// <returns>The settings</returns>
        public static ISQLConnectStringSettings DeAssembleSettings(string connectString)
        {
            // Any key that is missing leaves its property at the default: null strings, and
            // WindowsAuthentication false.
            SQLSettings settings = new SQLSettings();

            if (!string.IsNullOrEmpty(connectString))
            {
                string[] vars = connectString.Split(';');
                foreach (string var in vars)
                {
                    if (!string.IsNullOrEmpty(var))
                    {
                        // Only pairs with exactly one '=' are read. Keys are compared in lower
                        // case and must match exactly, with no extra spaces; values are kept as
                        // they are. For example, "Integrated Security=SSPI" sets
                        // WindowsAuthentication to true, while "Integrated Security=true" sets it
                        // to false.
                        string[] assignment = var.Split('=');
                        if (assignment.Length == 2)
                        {
                            if (assignment[0].ToLower().Equals("data source"))
                            {
                                settings.DataSource = assignment[1];
                            }
                            if (assignment[0].ToLower().Equals("initial catalog"))
                            {
                                settings.DataBase = assignment[1];
                            }
                            if (assignment[0].ToLower().Equals("integrated security"))
                            {
                                settings.WindowsAuthentication = assignment[1].ToLower().Equals("sspi");
                            }
                            if (assignment[0].ToLower().Equals("user id"))
                            {
                                settings.User = assignment[1];
                            }
                            if (assignment[0].ToLower().Equals("password"))
                            {
                                settings.Password = assignment[1];
                            }
                        }
                    }
                }
            }
            return settings;
        }

    }
}
