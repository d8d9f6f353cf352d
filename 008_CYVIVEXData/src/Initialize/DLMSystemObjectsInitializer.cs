/*
 * Loads system settings and builds a module's system objects for a database-backed data factory,
 * reaching the pool and the environment only through the factory given to the constructor.
 * PrepareInitialization clears the pool, fills the environment's system settings from the database
 * and from built-in defaults, and then sets the factory's database time zone from the Timezone
 * setting. TryInitialize has the module's target definitions create classifications, meta classes,
 * meta properties and selective lists, and registers them and every selective item in the pool and
 * the environment. When the parameters ask for it, it also adapts the database schema and stores
 * the module version before system content is initialized. Errors in TryInitialize surface as
 * exceptions, not as a return value.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using CYVIVEX.Data.DynamicLiveMode;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.SystemDefinitions;
using CYVIVEX.Data.Utility;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.Initialize {

    public class DLMSystemObjectsInitializer
    {

        private DLMUBIKDataFactory _dataFactory;

        public DLMSystemObjectsInitializer(DLMUBIKDataFactory dataFactory)
        {

            _dataFactory = dataFactory;

        }

        protected DLMUBIKDataFactory DataFactory
        {
            get
            {
                return _dataFactory;
            }
        }

        protected CYVIVEXEnvironment Environment
        {
            get
            {
                return DataFactory.Environment;
            }
        }

        /// <summary>
        /// Settings come before the time zone because InitializeDatabaseTimeZone reads the Timezone
        /// setting that InitializeSystemSettings loads from the database or adds as a default.
        /// </summary>
        public void PrepareInitialization()
        {

            DataFactory.ClearPool(true);
            InitializeSystemSettings(Environment);
            InitializeDatabaseTimeZone(Environment);

        }

        /// <summary>
        /// The four out lists receive exactly what the module's definitions return, and all four
        /// must be non-null. The Union and SelectMany calls below throw ArgumentNullException on a
        /// null source, even though only metaClasses is null-checked.
        /// </summary>
        public void TryInitialize(ModuleInitializationParameters mip, out CYVIVEXClassList<MetaClass> classifications, out CYVIVEXClassList<MetaClass> metaClasses, out CYVIVEXClassList<MetaProperty> metaProperties, out CYVIVEXClassList<SelectiveList> selectiveLists, SqlConnection connection)
        {

            // The skip check below runs before anything is defined, so a module that needs
            // adaptation while the factory forbids it fails before any object is registered or any
            // content is touched.
            bool adaptDatabase = mip.AdaptDB;

            // If database should be changed but skip database adaptation is set - exit
            if (adaptDatabase && DataFactory.SkipDatabaseAdaptation)
                throw new Exception("Database adaption necessary.");

            var moduleID = mip.ModuleInfo.ID;
            var module = mip.TargetDefinitions;

            // 1. Define system objects
            module.DefineDefaultSystemStrings(Environment);
            classifications = module.DefineSystemClassifications(Environment);
            metaClasses = module.DefineSystemMetaClasses(Environment);
            metaProperties = module.DefineSystemMetaProperties(Environment);
            selectiveLists = module.DefineSystemSelectiveLists(Environment);

            // SelectMany is deferred, so the items are enumerated only when the union in step 3 is
            // built, after InitPoolStructure; two lists holding 3 and 5 items give 8 items in list
            // order. Union then registers each distinct object once, with meta classes first.
            var items = selectiveLists.SelectMany(sl => sl.SelectiveItems.ToList());

            // 2. Initalize pool
            if (metaClasses != null && metaClasses.Count > 0)
                DataFactory.InitPoolStructure(metaClasses);

            // 3. System objects to pool and environment
            new List<BaseClass>((new List<BaseClass>())
                .Union(metaClasses)
                .Union(metaProperties)
                .Union(classifications)
                .Union(selectiveLists)
                .Union(items))
                .ForEach(o => { RegisterSystemObject(o); });

            // 4. Adapt database if necessary
            if (adaptDatabase)
            {
                // Pre- and post-processing receive the version from the module info, while
                // SetDatabaseVersion below stores module.Version from the definitions.
                module.PreProcessDatabaseUpdate(mip.ModuleInfo.Version, Environment);

                // Only meta classes and meta properties are handed to the schema adaptation;
                // classifications, selective lists and items are registered but play no part in
                // it.
                bool adaptationSuccessful = DynamicLiveModeProvider.GetInstance(Environment).DatabaseAdaptionManager.AdaptDatabase((new List<BaseClass>()).Union(metaClasses).Union(metaProperties), connection);

                // A false result throws before post-processing and before SetDatabaseVersion, so
                // this call writes no new version after a failed adaptation.
                if (!adaptationSuccessful)
                    throw new Exception("Initialization failed; database couldn't be adapted.");

                module.PostProcessDatabaseUpdate(mip.ModuleInfo.Version, Environment);

                DataFactory.SetDatabaseVersion(moduleID, module.Version, connection);
            }


            // 5. Init system content with definitions
            module.InitializeSystemContent(Environment);

            // System content is initialized on every run; the update step follows it only on a run
            // that also adapted the database.
            if (adaptDatabase)
                module.UpdateSystemContent(Environment);

        }

        /// <summary>
        /// Adds the object to the factory's pool and then to the environment; TryInitialize calls
        /// this once for each distinct object in the union.
        /// </summary>
        protected void RegisterSystemObject(BaseClass o)
        {

            // 3. Register at pool
            DataFactory.AddItemToPool(o);

            // 4. Register at environment
            Environment.AddSystemObject(o);

        }

        /// <summary>
        /// Objects without a meta class are left untouched; otherwise a full property set is
        /// created from the meta class and passed to Initialize along with the environment.
        /// </summary>
        protected void InitializeSystemObjectProperties(BaseClass o)
        {

            if (o.MetaClass != null)
            {
                var properties = o.MetaClass.CreateAllProperties();

                o.Initialize(Environment, o.MetaClass, properties, true);
            }
        }

        protected void InitializeSystemSettings(CYVIVEXEnvironment environment)
        {

            // Load system settings from database
            var conID = Guid.NewGuid();
            // A fresh GUID identifies this connection so the same ID can release it as soon as the
            // settings are read, before the loop runs.
            var connection = DataFactory.DataProvider.GetConnection(conID);

            var systemsettings = DynamicLiveModeProvider.GetInstance(environment).SystemSettingDAO.GetAllSettings(connection);

            DataFactory.DataProvider.ReleaseConnection(conID);

            foreach (SystemSettingTuple setting in systemsettings)
            {
                int key = setting.Key;
                string value = setting.Value;
                // The stored integer key is cast straight to the SystemSettings enum, so a number
                // with no matching member is still cast and passed on; values stay raw strings.
                environment.AddSystemSetting((SystemSettings)key, value);
            }

            // Add default settings
            AddDefaultSystemSettings(environment);

            // Set data factory system settings
            if (environment.TryGetSystemSetting(SystemSettings.FilePath, out CYVIVEXEnvironment.SystemSetting fp))
                environment.CYVIVEXDataFactory().FilePath = fp.Value;

            // Default database time format
            environment.CYVIVEXDataFactory().DataBaseDateFormatString = "yyyy-MM-ddTHH:mm:ss";

        }

        /// <summary>
        /// Registers a string value for each known setting, with empty strings where no default is
        /// given; numeric defaults are passed in string form, so 1.ToString() gives "1".
        /// </summary>
        protected void AddDefaultSystemSettings(CYVIVEXEnvironment environment)
        {

            environment.AddSystemSetting(SystemSettings.FilePath, @"C:\tmp");
            environment.AddSystemSetting(SystemSettings.EFriendRetryCount, "3");
            environment.AddSystemSetting(SystemSettings.EFriendRetryWaitTime, "1");
            environment.AddSystemSetting(SystemSettings.DateFormatString, "dd.MM.yyyy HH:mm:ss");
            environment.AddSystemSetting(SystemSettings.CYVIVEXKernelVersion, "4.0.0.0");
            environment.AddSystemSetting(SystemSettings.CYVIVEXContentVersion, "");
            environment.AddSystemSetting(SystemSettings.CYVIVEXDataVersion, "");
            environment.AddSystemSetting(SystemSettings.CYVIVEXMigratorVersion, "");
            environment.AddSystemSetting(SystemSettings.AllowChangesToDatabase, 1.ToString());
            environment.AddSystemSetting(SystemSettings.MinimumLogLevel, 0.ToString());
            environment.AddSystemSetting(SystemSettings.FileExtensions, "");
            environment.AddSystemSetting(SystemSettings.MaximumLogSize, 2.ToString());
            environment.AddSystemSetting(SystemSettings.Timezone, TimeZoneFix.ConvertToTimeZone("UTC").Id);
            environment.AddSystemSetting(SystemSettings.SessionSetting, "");
            environment.AddSystemSetting(SystemSettings.EntriesPerPage, 0.ToString());
            environment.AddSystemSetting(SystemSettings.JumpConfigurations, "");
            environment.AddSystemSetting(SystemSettings.LicenseKey, "");
            environment.AddSystemSetting(SystemSettings.Language, "");
            environment.AddSystemSetting(SystemSettings.MaxNumberClassificationProperties, "0");

            environment.AddSystemSetting(SystemSettings.RTSHostName, "");

            environment.AddSystemSetting(SystemSettings.CipherSettings, "");

            environment.AddSystemSetting(SystemSettings.AuthenticationHandlerSettings, "0");

            // CYVIVEX.Extensions.Webserver
            environment.AddSystemSetting(SystemSettings.WebserverHubServerUrl, "");
            environment.AddSystemSetting(SystemSettings.WebserverNotificationListenerPort, "");
            environment.AddSystemSetting(SystemSettings.WebserverPageRenderBasePath, "");
            environment.AddSystemSetting(SystemSettings.WebserverNotificationListenerSecurityPath, "");
            environment.AddSystemSetting(SystemSettings.WebserverSignalRCore, "");
            environment.AddSystemSetting(SystemSettings.WebserverSignalRCoreJsFile, "");
            environment.AddSystemSetting(SystemSettings.WebserverSignalRCoreJsFileDebug, "");
            environment.AddSystemSetting(SystemSettings.WebserverSignalRImplementation, "");
            environment.AddSystemSetting(SystemSettings.WebserverSignalRImplementationJsFile, "");
            environment.AddSystemSetting(SystemSettings.WebserverSignalRImplementationJsFileDebug, "");
            environment.AddSystemSetting(SystemSettings.WebserverHubServerCompleteUrl, "");
            environment.AddSystemSetting(SystemSettings.WebserverAuthenticationMode, "");
            environment.AddSystemSetting(SystemSettings.WebserverSessionTimeout, "");
            environment.AddSystemSetting(SystemSettings.WebserverCorsOrigins, "");
            environment.AddSystemSetting(SystemSettings.WebserverStaticFilesPath, "");
            environment.AddSystemSetting(SystemSettings.WebserverCertificateThumbprint, "");
            environment.AddSystemSetting(SystemSettings.WebserverListenerUrl, "");
            environment.AddSystemSetting(SystemSettings.WebserverLogPath, "");
            environment.AddSystemSetting(SystemSettings.WebserverMaxRequestSize, "");
            environment.AddSystemSetting(SystemSettings.WebserverCompressionEnabled, "");

        }

        /// <summary>
        /// Converts the Timezone setting with TimeZoneFix and falls back to TimeZoneFix's default
        /// zone when no zone results. Any exception, including an InvalidCastException when the
        /// environment's factory is not a DLMUBIKDataFactory, is logged with code 1053 and not
        /// rethrown, so startup continues.
        /// </summary>
        protected virtual void InitializeDatabaseTimeZone(CYVIVEXEnvironment environment)
        {

            try
            {
                if (environment.TryGetSystemSetting(SystemSettings.Timezone, out string ts))
                    ((DLMUBIKDataFactory)environment.CYVIVEXDataFactory()).DatabaseTimeZone = TimeZoneFix.ConvertToTimeZone(ts);

                if (environment.CYVIVEXDataFactory().DatabaseTimeZone == null)
                    ((DLMUBIKDataFactory)environment.CYVIVEXDataFactory()).DatabaseTimeZone = TimeZoneFix.GetDefaultTimeZone();
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(1053, this, ex);
            }

        }
    }
}
