/*
 * Stores a database connection in a data-contract form that can be written and read back, and
 * copies its fields from a DBSettings. ConnectString is built from the proxy's own values through
 * ConnectStringAssembler. Equals and GetHashCode let lists and sets recognise the same connection.
 */
using System.Runtime.Serialization;
using CYVIVEX.Data.SQL_Server;

namespace CYVIVEX.SmartStudio.Modules.DBConnection
{
    /// <summary>
    /// The stored form of a database connection (recent connections, .smconnection files): what
    /// DBSettings.ConstructFromProxy reads back. Two proxies are equal when they name the same
    /// connection to the same database.
    /// </summary>
    [DataContract]
    public class DBSettingsProxy : ISQLConnectStringSettings
    {
        public DBSettingsProxy()
        {
        }

        /// <summary>
        /// Copies every stored field, Password included. ConnectString is not copied because it is
        /// computed on each read.
        /// </summary>
        public DBSettingsProxy(DBSettings settings)
        {
            Name = settings.Name;
            DataSource = settings.DataSource;
            DataBase = settings.DataBase;
            User = settings.User;
            Password = settings.Password;
            WindowsAuthentication = settings.WindowsAuthentication;
            AutoConnect = settings.AutoConnect;
            RecordLifeTime = settings.RecordLifeTime;
            Language = settings.Language;
            AutoSaveTime = settings.AutoSaveTime;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DataSource { get; set; }

        [DataMember]
        public string DataBase { get; set; }

        [DataMember]
        public string User { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public bool WindowsAuthentication { get; set; }

        [DataMember]
        public bool AutoConnect { get; set; }

        [DataMember]
        public int RecordLifeTime { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public int AutoSaveTime { get; set; }

        public string ConnectString
        {
            // Computed on each read from the current property values, so changing DataSource or
            // DataBase changes the result at once.
            get { return ConnectStringAssembler.GetConnectString(this); }
        }

        public override bool Equals(object obj)
        {
            var other = obj as DBSettingsProxy;
            // Password, AutoConnect, RecordLifeTime, Language and AutoSaveTime are left out, so
            // two proxies that differ only in these count as the same connection.
            return other != null && other.Name == Name && other.DataSource == DataSource && other.DataBase == DataBase
                && other.User == User && other.WindowsAuthentication == WindowsAuthentication;
        }

        public override int GetHashCode()
        {
            // Hashes a subset of the fields Equals compares, so equal proxies always hash alike.
            // Null strings hash as empty instead of throwing.
            return (Name ?? string.Empty).GetHashCode() ^ (DataSource ?? string.Empty).GetHashCode() ^ (DataBase ?? string.Empty).GetHashCode();
        }
    }
}
