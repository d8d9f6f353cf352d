/*
 * Holds one start-page connection as inspector-editable properties, derives its connect strings,
 * runtime assembly names and cloud flag from them on every read, and fills itself from a
 * DBSettingsProxy. Equals and GetHashCode each build a fresh proxy, so both follow the current
 * property values. Name, IsConnected and IsRecent raise change notifications; the other settings
 * are plain auto-properties and announce nothing.
 */
using CYVIVEX.Data.SQL_Server;
using CYVIVEX.SmartModelling.Common.Attributes;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartStudio.Modules.DBConnection
{
    /// <summary>
    /// A database connection of the start page, edited in the inspector: the SQL Server
    /// connection (data source, database, credentials) and the environment options it is opened
    /// with. Equal connections are those whose proxies are equal.
    /// </summary>
    public class DBSettings : ViewModelBase, IDBConnection, IDBSettings
    {
        private string _name;
        private bool _isConnected;
        private bool _isRecent;

        [Inspectable]
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                // Only this inspectable property notifies; editing DataSource, DataBase or the
                // others raises no PropertyChanged.
                RaisePropertyChanged(() => Name);
            }
        }

        [Inspectable]
        public string DataSource { get; set; }

        [Inspectable]
        public string DataBase { get; set; }

        [Inspectable]
        public string User { get; set; }

        [Inspectable]
        public string Password { get; set; }

        [Inspectable]
        public bool WindowsAuthentication { get; set; }

        [Inspectable]
        public bool AutoConnect { get; set; }

        [Inspectable]
        public int RecordLifeTime { get; set; }

        [Inspectable]
        public string Language { get; set; }

        [Inspectable]
        public int AutoSaveTime { get; set; }

        public string ConnectString
        {
            // Assembled anew on each read, so it always reflects the current settings;
            // ConnectStringSecure passes true to the same assembler.
            get { return ConnectStringAssembler.GetConnectString(this); }
        }

        public string ConnectStringSecure
        {
            get { return ConnectStringAssembler.GetConnectString(this, true); }
        }

        /// <summary>
        /// The customizing assemblies are named after the database (see the kernel's FileSystem
        /// CUSTOMIZING_SUFFIX and WorkflowUtility).
        /// </summary>
        public string RuntimeAssembly
        {
            // Example: DataBase "Sales" gives "Sales.CUSTOM"; a null DataBase concatenates as
            // empty and gives ".CUSTOM".
            get { return DataBase + ".CUSTOM"; }
        }

        public string RuntimeUIAssembly
        {
            get { return DataBase + ".CUSTOM.UI"; }
        }

        public bool IsConnected
        {
            get { return _isConnected; }
            set
            {
                _isConnected = value;
                RaisePropertyChanged(() => IsConnected);
            }
        }

        /// <summary>
        /// A connection to an Azure SQL server (its data source is a *.database.windows.net host).
        /// </summary>
        public bool IsCloudConnection
        {
            // The null check keeps an unset DataSource from throwing; Contains compares ordinally,
            // so a host written in other letter case is not recognized.
            get { return DataSource != null && DataSource.Contains(".database.windows.net"); }
        }

        public bool IsRecent
        {
            get { return _isRecent; }
            set
            {
                _isRecent = value;
                RaisePropertyChanged(() => IsRecent);
            }
        }

        public bool IsDummy { get; set; }

        public DBSettingsProxy Proxy
        {
            // A new proxy per read; a DBSettings held in a hashed collection gets a different hash
            // once a proxied setting changes.
            get { return new DBSettingsProxy(this); }
        }

        public void ConstructFromProxy(DBSettingsProxy proxy)
        {
            // Name goes through its setter and notifies; IsConnected, IsRecent and IsDummy are not
            // copied and keep their values.
            Name = proxy.Name;
            DataSource = proxy.DataSource;
            DataBase = proxy.DataBase;
            User = proxy.User;
            Password = proxy.Password;
            WindowsAuthentication = proxy.WindowsAuthentication;
            AutoConnect = proxy.AutoConnect;
            RecordLifeTime = proxy.RecordLifeTime;
            Language = proxy.Language;
            AutoSaveTime = proxy.AutoSaveTime;
        }

        public override bool Equals(object obj)
        {
            var other = obj as DBSettings;
            // Null or any other type gives false; otherwise both sides' current values are
            // compared through their proxies.
            return other != null && other.Proxy.Equals(Proxy);
        }

        public override int GetHashCode()
        {
            return Proxy.GetHashCode();
        }
    }
}
