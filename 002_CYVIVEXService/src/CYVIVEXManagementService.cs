using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Reflection;
using CYVIVEX.Data;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service
{
    /// <summary>
    /// Base of the content and USAM services. All services of the process share one service environment, created
    /// on the first initialization through the data layer from the service's configuration (the host's config
    /// file: connection string "CYVIVEX" and the appSettings below). A service is registered with the environment
    /// once it is initialized; when the environment is gone or no longer active, the next initialization creates
    /// a new one.
    /// </summary>
    public abstract class CYVIVEXManagementService : IUBIKService
    {
        public const string CONNECTION_STRING_NAME = "CYVIVEX";

        /// <summary>
        /// The environment shared by all services of the process; null until one could be created.
        /// </summary>
        internal static CYVIVEXServiceEnvironment m_environment = null;
        private static readonly object environmentLock = new object();

        public CYVIVEXServiceEnvironment Environment { get; set; }

        public Guid ID { get; set; }

        /// <summary>
        /// Template method: the service's own initialization, run once the environment is there.
        /// </summary>
        protected virtual bool InitializeService()
        {
            return true;
        }

        /// <summary>
        /// Template method: the service's own clean-up; the base unregisters the service.
        /// </summary>
        protected virtual void DeInitializeService()
        {
            ServiceEnvironment.UnRegisterService(this);
        }

        protected bool Initialize()
        {
            string initError;
            return Initialize(out initError);
        }

        /// <summary>
        /// Joins the shared environment (creating it when there is none or it is no longer active), registers the
        /// service and runs its own initialization. False with the reason when the environment cannot be created or
        /// the service's initialization fails.
        /// </summary>
        protected bool Initialize(out string initError)
        {
            initError = null;
            try
            {
                lock (environmentLock)
                {
                    if (m_environment == null || !m_environment.Active())
                    {
                        m_environment = CreateEnvironment(ConfigurationManager.AppSettings, out initError);
                    }
                    Environment = m_environment;
                }
                if (Environment == null)
                {
                    return false;
                }
                if (ID == Guid.Empty)
                {
                    ID = Guid.NewGuid();
                }
                ServiceEnvironment.RegisterService(this);
                if (!InitializeService())
                {
                    initError = "Initialization of the service " + GetType().Name + " failed.";
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(830, this, ex);
                initError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Runs the service's clean-up and initializes it again.
        /// </summary>
        public virtual void Restart()
        {
            DeInitializeService();
            Initialize();
        }

        /// <summary>
        /// Forgets the shared environment, so the next initialization creates a new one.
        /// </summary>
        internal static void ResetEnvironment()
        {
            lock (environmentLock)
            {
                m_environment = null;
            }
        }

        /// <summary>
        /// Creates the service environment through the data layer: connects to the database, lets the data
        /// provider create and initialize the environment and applies the service settings.
        /// </summary>
        private static CYVIVEXServiceEnvironment CreateEnvironment(NameValueCollection settings, out string initError)
        {
            initError = null;
            ConnectionStringSettings connection = ConfigurationManager.ConnectionStrings[CONNECTION_STRING_NAME];
            if (connection == null || string.IsNullOrEmpty(connection.ConnectionString))
            {
                initError = "No connection string '" + CONNECTION_STRING_NAME + "' configured.";
                return null;
            }

            ServiceDataProvider provider = new ServiceDataProvider(settings) { ConnectString = connection.ConnectionString };
            if (!provider.OpenConnection())
            {
                initError = "Cannot connect to the CYVIVEX database.";
                return null;
            }

            EnvironmentParamter parameter = new EnvironmentParamter()
            {
                ValidityDuration = ReadInt(settings, "RecordLifeTime", 60),
                InitCustomizing = true,
                LoginName = settings["ServiceLogin"] ?? System.Environment.UserName,
                DomainName = settings["ServiceDomain"] ?? System.Environment.UserDomainName,
                SatelliteName = settings["ServiceSatellite"] ?? System.Environment.MachineName
            };
            IEnvironmentInitInfo info = provider.CreateEnvironment(parameter).Result;
            CYVIVEXServiceEnvironment environment = info != null && info.OK ? info.Environment as CYVIVEXServiceEnvironment : null;
            if (environment == null)
            {
                initError = "Initialization of the environment failed.";
                return null;
            }

            environment.DeviceRestrictive = ReadBool(settings, "DeviceRestrictive", false);
            environment.UserRestrictive = ReadBool(settings, "UserRestrictive", false);
            environment.TokenRestrictive = ReadBool(settings, "TokenRestrictive", false);
            environment.HideAuthenticationInfo = ReadBool(settings, "HideAuthenticationInfo", false);
            environment.DiagnoseLoginEnabled = ReadBool(settings, "DiagnoseLoginEnabled", false);
            environment.ViewCacheEnabled = ReadBool(settings, "ViewCacheEnabled", true);
            environment.PushServiceUrl = settings["PushServiceUrl"];
            environment.PushCacheSize = ReadInt(settings, "PushCacheSize", 0);
            environment.DeltaPushActivated = ReadBool(settings, "DeltaPushActivated", false);
            environment.PresetRestrictAccounts = ReadBool(settings, "PresetRestrictAccounts", false);
            environment.PresetSettingRestrictionLevel = ReadInt(settings, "PresetSettingRestrictionLevel", 0);
            CyvivexServiceLogger.LogWebServiceExecution = ReadBool(settings, "LogWebServiceExecution", false);
            CyvivexServiceLogger.LogWebServiceResult = ReadBool(settings, "LogWebServiceResult", false);

            // The configured local folder stands in for the database's file path, unless the database's storage mode chose Azure.
            string filePath = settings["FilePath"];
            if (!string.IsNullOrEmpty(filePath) && !(environment.FileSystem is CYVIVEX.Cloud.CloudFileSystem))
            {
                environment.InitFileSystem(new ServiceFileSystemFactory { FileSystem = new FileSystem(filePath, provider.DatabaseName) });
            }

            CYVIVEXKernel.LogInformation(MethodBase.GetCurrentMethod(), 831, "Service environment created.", null);
            return environment;
        }

        private static bool ReadBool(NameValueCollection settings, string key, bool defaultValue)
        {
            bool value;
            return bool.TryParse(settings[key], out value) ? value : defaultValue;
        }

        private static int ReadInt(NameValueCollection settings, string key, int defaultValue)
        {
            int value;
            return int.TryParse(settings[key], out value) ? value : defaultValue;
        }

        /// <summary>
        /// The runtime connection provider, creating the service environment with the session settings; its file storage
        /// is chosen from the database's storage mode (Azure blob storage or the local file system).
        /// </summary>
        private class ServiceDataProvider : CYVIVEXConnectionDataProvider
        {
            private readonly NameValueCollection m_settings;

            public ServiceDataProvider(NameValueCollection settings)
            {
                m_settings = settings;
            }

            protected override CYVIVEXEnvironment InternalCreateEnvironmentObject(IDataFactory factory, int validityDuration)
            {
                SessionManagementType sessionType;
                if (!Enum.TryParse(m_settings["SessionManagementType"], out sessionType))
                {
                    sessionType = SessionManagementType.LocalSessions;
                }
                return new CYVIVEXServiceEnvironment(factory, validityDuration, ReadInt(m_settings, "TokenValidity", 300), sessionType, m_settings["SessionManagementUrl"]);
            }

            public override IEnvironmentInitializer EnvironmentInitializer(CYVIVEXEnvironment environment)
            {
                return new CYVIVEXCloudEnvironmentInitializer(environment);
            }
        }

        /// <summary>
        /// Hands the configured file storage to the environment.
        /// </summary>
        private class ServiceFileSystemFactory : FileSystemFactory
        {
        }
    }
}
