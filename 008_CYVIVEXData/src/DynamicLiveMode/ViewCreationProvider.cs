/*
 * Tracks whether database views for read access are enabled, disabled or in error, and stores that
 * state as a system setting. It builds read-access connection settings from system settings and
 * the main connect string. State and settings load lazily on the first read of Enabled, Error or
 * TargetConnection or on the first SetState call, and they reload whenever any system setting
 * changes. Enable, Disable and ResolveError switch state and let the data factory create or drop
 * all views. TargetConnection opens one cached SQL connection with the read-access settings.
 */
using System;
using System.Data.SqlClient;
using CYVIVEX.Kernel;
using CYVIVEX.Data.SQL_Server;
using CYVIVEX.Data.Utility;

namespace CYVIVEX.Data.DynamicLiveMode
{
    public class ViewCreationProvider
    {
        #region ctor/dtor

        public ViewCreationProvider(CYVIVEXEnvironment environment)
        {
            Environment = environment;

            // Both subscriptions stay until the active session terminates, when the handlers
            // detach themselves.
            Environment.SystemSettingChanged += Environment_SystemSettingChanged;
            Environment.ActiveSessionTerminated += Environment_ActiveSessionTerminated;
        }
        #endregion

        #region private members

        private CYVIVEXEnvironment Environment { get; set; }
        private ViewCreationState m_state;
        private bool m_initialized;
        /// <summary>
        /// Opened once by TargetConnection and reused afterwards.
        /// </summary>
        private SqlConnection m_connection;
        /// <summary>
        /// Prefix for view names, empty until read from settings.
        /// </summary>
        private string m_prefix = "";
        #endregion

        #region Private Functions
        private void Initialize()
        {
            // Returns without setting m_initialized, so every later Enabled or Error read repeats
            // this check and the state keeps its default.
            if (Environment.CYVIVEXDataFactory().SkipDatabaseAdaptation)
                return;

            string value;

            // Read _state
            if (Environment.TryGetSystemSetting(CYVIVEX.Kernel.SystemSettings.VIEW_CREATION_STATE, out value))
            {
                int iState;
                if (int.TryParse(value, out iState))
                {
                    m_state = (ViewCreationState)iState;
                }

                // Read _prefix for all Views
                if (Environment.TryGetSystemSetting(CYVIVEX.Kernel.SystemSettings.VIEW_CREATION_SCHEMA_PREFIX, out value))
                {
                    m_prefix = value;
                }
            }

            // Initialize the ReadAccessSettings
            if (m_state == ViewCreationState.Enabled)
            {
                ReadAccessSettings = new SQLSettings();

                if (Environment.TryGetSystemSetting(CYVIVEX.Kernel.SystemSettings.VIEW_CREATION_READ_DATABASE, out value))
                {
                    ReadAccessSettings.DataBase = value;
                }

                if (Environment.TryGetSystemSetting(CYVIVEX.Kernel.SystemSettings.VIEW_CREATION_READ_WINDOWS_AUTHENTICATION, out value))
                {
                    bool useWindowsAuthentication;
                    // Accepts any text Boolean.TryParse understands; otherwise only "1" means
                    // true. An empty value leaves the current setting.
                    if ( !String.IsNullOrEmpty(value) )
                    {
                        if ( !Boolean.TryParse(value, out useWindowsAuthentication) )
                        {
                            useWindowsAuthentication = (value == "1");
                        }
                        ReadAccessSettings.WindowsAuthentication = useWindowsAuthentication;
                    }
                }

                if (Environment.TryGetSystemSetting(CYVIVEX.Kernel.SystemSettings.VIEW_CREATION_READ_USER, out value))
                {
                    ReadAccessSettings.User = value;
                }

                if (Environment.TryGetSystemSetting(CYVIVEX.Kernel.SystemSettings.VIEW_CREATION_READ_PASSWORD, out value))
                {
                    // The password is stored encrypted in the setting and decrypted here.
                    ReadAccessSettings.Password = ConnectionStringEncryptor.DecryptPassword(value);
                }

                // Use connection settings from connection string if not explicitly set
                var dataFactory = Environment?.CYVIVEXDataFactory();
                var dataProvider = dataFactory?.DataProvider;
                var connectString = dataProvider?.ConnectString;
                // The data source always comes from the main connect string. Credentials are
                // copied from it only when neither Windows authentication nor a user was
                // configured: with no read user and no Windows flag, the read connection uses the
                // main connection's user and password.
                ISQLConnectStringSettings connectSettings = ConnectStringAssembler.DeAssembleSettings(connectString);

                if ( connectSettings != null )
                {
                    ReadAccessSettings.DataSource = connectSettings.DataSource;

                    if ( !ReadAccessSettings.WindowsAuthentication && String.IsNullOrEmpty(ReadAccessSettings.User) )
                    {
                        ReadAccessSettings.WindowsAuthentication = connectSettings.WindowsAuthentication;
                        ReadAccessSettings.User = connectSettings.User;
                        ReadAccessSettings.Password = connectSettings.Password;
                    }
                }
            }

            // Set only at the end, so an exception during setting reads leaves the provider
            // uninitialized and the next access runs Initialize again.
            m_initialized = true;
        }

        public SQLSettings ReadAccessSettings { get; private set; }

        public string TableNamePrefix
        {
            get { return m_prefix; }
        }

        public bool Enabled
        {
            get
            {
                if (!m_initialized)
                    this.Initialize();
                return m_state == ViewCreationState.Enabled;
            }
        }

        public bool IsOnline()
        {
            // Reading TargetConnection may open the connection on first use. A connection that
            // failed to open reports a state other than Open, which gives false.
            if (Enabled)
            {
                var targetConnection = this.TargetConnection;
                if ( targetConnection != null )
                    return targetConnection.State.Equals(System.Data.ConnectionState.Open);
            }
            return false;
        }

        public bool Error
        {
            get
            {
                if (!m_initialized)
                    this.Initialize();
                return m_state == ViewCreationState.Error;
            }
        }

        /// <summary>
        /// Persists Error, which makes Enable do nothing until ResolveError runs.
        /// </summary>
        public void ErrorOccured(string message)
        {
            this.SetState(ViewCreationState.Error);
        }

        /// <summary>
        /// True only when both the schema prefix and the read database settings are non-empty; the
        /// state setting is not consulted.
        /// </summary>
        public bool ConfigurationComplete()
        {
            string viewCreationPrefix;
            Environment.TryGetSystemSetting(CYVIVEX.Kernel.SystemSettings.VIEW_CREATION_SCHEMA_PREFIX, out viewCreationPrefix);
            string viewCreationReadDatabase;
            Environment.TryGetSystemSetting(CYVIVEX.Kernel.SystemSettings.VIEW_CREATION_READ_DATABASE, out viewCreationReadDatabase);

            if (!String.IsNullOrEmpty(viewCreationPrefix) && !String.IsNullOrEmpty(viewCreationReadDatabase))
            {
                return true;
            }
            return false;
        }

        public bool Enable()
        {
            // In Error state nothing is created and the result is false. Otherwise the result
            // reflects m_state rather than the return value of CreateAllViews, so it is true even
            // when creating views failed.
            if (!this.Error)
            {
                this.SetState(ViewCreationState.Enabled);
                this.CreateAllViews();
            }
            return this.Enabled;
        }

        private void SetState(ViewCreationState state)
        {
            // Initialize runs first so a later lazy load cannot overwrite the state set here.
            if (!m_initialized)
                this.Initialize();
            m_state = state;

            // Stored as the enum's integer value in text form.
            string value = ((int)state).ToString();
            Environment.UpdateSystemSettingInDatabase(CYVIVEX.Kernel.SystemSettings.VIEW_CREATION_STATE, value);
        }

        public bool Disable()
        {
            // Views are dropped before the state becomes Disabled. The state changes even when
            // dropping fails, and the drop result is returned.
            bool result = this.RemoveAllViews();
            this.SetState(ViewCreationState.Disabled);
            return result;
        }

        private bool CreateAllViews()
        {
            return Environment.CYVIVEXDataFactory().CreateAllViews();
        }

        private bool RemoveAllViews()
        {
            return Environment.CYVIVEXDataFactory().DropAllViews();
        }

        public bool ResolveError()
        {
            // Setting Enabled first clears Error so Enable passes its check. If dropping views
            // fails, Enable is skipped and the state stays Enabled.
            this.SetState(ViewCreationState.Enabled);
            return RemoveAllViews() && Enable();
        }

        public SqlConnection TargetConnection
        {
            get
            {
                if (m_connection == null)
                {
                    if (!this.m_initialized)
                        this.Initialize();

                    // If Open fails, the exception is logged and m_connection stays assigned, so
                    // later reads return that same unopened object.
                    try
                    {
                        string connectString = ConnectStringAssembler.GetConnectString(ReadAccessSettings, false);
                        m_connection = new SqlConnection(ConnectionStringEncryptor.DecryptConnectionString(connectString));
                        m_connection.Open();
                    }
                    catch (Exception ex)
                    {
                        CYVIVEXKernel.LogException(6010, this, ex);
                    }
                }
                return m_connection;
            }
        }
        #endregion

        #region Event handling

        private void Environment_SystemSettingChanged(SystemSettings key, string newValue, string oldValue)
        {
            // Reloads on every system setting change, not only on view-related ones.
            this.Initialize();
        }

        private void Environment_ActiveSessionTerminated(IUBIKSession sender)
        {
            Environment.SystemSettingChanged -= Environment_SystemSettingChanged;
            Environment.ActiveSessionTerminated -= Environment_ActiveSessionTerminated;
        }

        #endregion
    }
}
