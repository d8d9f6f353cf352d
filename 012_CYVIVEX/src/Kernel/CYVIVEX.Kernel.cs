/*
 * Central kernel environment. It owns the data factory, the file system, the customizing, language
 * and session handling and several managers that are created on first use. It also keeps in-memory
 * registries of system strings, system objects and system settings, which the rest of the kernel
 * reads by enum key. A constructor calls Init, which attaches the data factory and sets the
 * factory's Environment back to this instance. BeginInit marks the environment as initializing and
 * prepares the factory, so callers can then fill the registries. EndInit clears that mark,
 * realigns the customizing instance, resolves the tenant and opens the current session; from then
 * on Active() reports true. Terminate shuts the managers down in a fixed order and clears the
 * registries, and the finalizer calls it if nobody else has. System objects and system settings
 * each have their own lock object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Data;
using CYVIVEX.Document;
using CYVIVEX.Injection;
using CYVIVEX.Interface;
using CYVIVEX.Kernel.Classes.DataObjects.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Kernel.ExclusiveAccess;
using CYVIVEX.Kernel.Transactions;
using CYVIVEX.Push;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V220;
using CYVIVEX.UI;
using CYVIVEX.Utility;
using OSTypes = CYVIVEX.Service.DTO.V220.OSTypes;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Nearly every member is virtual, and the Create...Instance and Get...Instance methods are
    /// protected factory hooks, so a subclass can replace individual managers or lookups without
    /// changing the lifecycle code.
    /// </summary>
    public class CYVIVEXEnvironment : IUBIKEnvironment
    {
        #region Constants

        private const int                                   MIN_DATABASE_VERSION_MAJOR   = 4;
        private const int                                   MIN_DATABASE_VERSION_MINOR   = 0;
        private const int                                   MIN_DATABASE_VERSION_RELEASE = 0;
        private const int                                   MIN_DATABASE_VERSION_REVISION= 0;

        #endregion

        #region 'Public' Members

        /// <summary>
        /// This is a public field, not a constant. KernelVersion converts it through
        /// ConvertToVersion on every read, and GetClientInformation sends that string when a
        /// session is registered, so assigning the field changes both.
        /// </summary>
        public KernelVersions                               KERNEL_VERSION               = KernelVersions.Version_4_0_0_0;

        #region Managers

        public                      LanguageManager LanguageManager
        {
            get
            {
                // The manager is created on the first read and gets this environment as its owner.
                // Terminate sets the field back to null, so a read after termination builds a
                // fresh manager.
                if (m_languageManager == null)
                    return m_languageManager = new LanguageManager(this);

                return m_languageManager;
            }
        }

        /// <summary>
        /// Returns a snapshot built while holding systemSettingsLock. Adding to or removing from
        /// the returned dictionary does not change the registry. Because SystemSetting is a struct,
        /// the values in it are copies as well.
        /// </summary>
        public                   Dictionary<SystemSettings, SystemSetting> DatabaseSettings
        { get
            {
                var result = new Dictionary<SystemSettings, SystemSetting>();
                lock (systemSettingsLock)
                {
                    var settingsTypes = m_systemSettings.Keys;
                    foreach (var settingsType in settingsTypes)
                    {
                        if (this.m_systemSettings.TryGetValue(settingsType, out var setting))
                            result.Add(settingsType, setting);
                    }
                }
                return result;
            }
        }


        /// <summary>
        /// A plain auto-property. Terminate sets it to false; nothing in this class ever sets it to
        /// true.
        /// </summary>
        public          virtual bool                            SystemEnabled           { get; set; }

        /// <summary>
        ///     In case of a client configuration this property defines the client level.
        ///     This property is read-only and is for informational purpose only.
        /// </summary>
        public              UIContext                       UIContext               { get; internal set; }

        #endregion

        #region Versions

        /// <summary>
        /// Maps each listed enum member to a Version with the same four parts, so Version_2_5_1_0
        /// becomes 2.5.1.0. Any enum value without a case falls through to 0.0.0.0.
        /// </summary>
        public static Version ConvertToVersion(KernelVersions version)
        {
            switch (version)
            {
                case KernelVersions.Version_2_2_0_0:
                        return new Version(2, 2, 0, 0);
                case KernelVersions.Version_2_2_1_0:
                        return new Version(2, 2, 1, 0);
                case KernelVersions.Version_2_2_2_0:
                        return new Version(2, 2, 2, 0);
                case KernelVersions.Version_2_2_3_0:
                        return new Version(2, 2, 3, 0);
                case KernelVersions.Version_2_3_0_0:
                        return new Version(2, 3, 0, 0);
                case KernelVersions.Version_2_4_0_0:
                        return new Version(2, 4, 0, 0);
                case KernelVersions.Version_2_5_0_0:
                        return new Version(2, 5, 0, 0);
                case KernelVersions.Version_2_5_1_0:
                        return new Version(2, 5, 1, 0);
                case KernelVersions.Version_2_5_2_0:
                        return new Version(2, 5, 2, 0);
                case KernelVersions.Version_2_6_0_0:
                        return new Version(2, 6, 0, 0);
                case KernelVersions.Version_3_5_0_0:
                        return new Version(3, 5, 0, 0);
                case KernelVersions.Version_4_0_0_0:
                        return new Version(4, 0, 0, 0);
            }
            return new Version(0, 0, 0, 0);
        }


        /// <summary>
        /// Gets the Version of the Kernel
        ///
        /// The "Freigabeversion": Version of software as enterprise deployment is planned (release version)
        ///
        /// </summary>
        public Version KernelVersion => ConvertToVersion(this.KERNEL_VERSION);

        /// <summary>
        ///  Gets the minimum database version required by the Kernel.
        ///
        /// The "Freigabeversion": Version of software as enterprise deployment is planned (release version)
        /// </summary>
        public Version MinDatabaseVersion
        {
            get
            {
                // A new Version object is built on every read from the four MIN_DATABASE_VERSION
                // constants.
                return new Version(MIN_DATABASE_VERSION_MAJOR, MIN_DATABASE_VERSION_MINOR, MIN_DATABASE_VERSION_RELEASE, MIN_DATABASE_VERSION_REVISION);
            }
        }

        /// <summary>
        /// Current time stamp for (new) objects
        /// </summary>
        public virtual DateTime CreationTimeStamp
        {
            get
            {
                // While a session exists and has a login time stamp, every object gets that same
                // stamp, so objects created during one session share it. Before a session exists,
                // or when LoginTimeStamp is null, the local current time is used.
                if (m_currentSession != null)
                {
                    if (m_currentSession.LoginTimeStamp != null)
                        return (DateTime)m_currentSession.LoginTimeStamp;
                }
                return DateTime.Now;
            }
        }
        #endregion

        #region Customizing
        #endregion

        #endregion


        #region 'Protected' Members

        #region Managers

        private     IFileSystem m_fileSystem;
        private     AbstractCustomizingManager m_customizingManager;
        /// <summary>
        /// Set by TestLoadingOfCustomizingAssembly, so the DefinedTypes probe and its logging run
        /// at most once per environment. Replacing CustomizingManager later does not reset this
        /// flag.
        /// </summary>
        private     bool customizingAssemblyCheckedOnce = false;
        private     LanguageManager m_languageManager;
        private     IDataFactory m_dataFactory;
        private     IFileSystemFactory m_fileSystemFactory;
        #endregion

        #endregion


        #region 'Static' Members

        private const char CYVIVEX_VERSION_BLACKLIST_SEPARATOR = '\n';

        #endregion

        #region 'Private' Members

        /// <summary>
        /// Assigned by InitializeCurrentSession. Terminate sets it to null once the session has
        /// ended, or right away when deregistration with the USAM service fails.
        /// </summary>
        private CYVIVEXSession                                 m_currentSession;

        private USAMInvoker                                 m_usamInvoker;
        private CYVIVEXSessionManager                          m_sessionMng;
        private ProxyManager                                m_proxyManager;
        private PushDataManager                             m_pushDataManager;
        private ICyvivexInjectionManager                       m_injectionManager;

        /// <summary>
        /// Assemblies keyed by name and filled through AddAssembly. GetTypeFromAssemblies searches
        /// this dictionary as its third source.
        /// </summary>
        private Dictionary<String, Assembly>                m_assemblies = new Dictionary<string, Assembly>();
        /// <summary>
        /// Forward map from key to stored string. The reverse map below keeps only the first key
        /// registered for a given string value, so two keys that share a value both resolve back to
        /// the earlier key.
        /// </summary>
        private Dictionary<SystemStrings, SystemString>     m_systemNames = new Dictionary<SystemStrings, SystemString>();
        private Dictionary<String, SystemStrings>           m_systemNamesReverse = new Dictionary<string, SystemStrings>();
        /// <summary>
        /// Cache of loaded system objects, keyed by meta class UID plus object UID.
        /// TryGetSystemObject fills it lazily from the data factory.
        /// </summary>
        private Dictionary<CYVIVEXObjectIdentifier, BaseClass> m_systemObjects = new Dictionary<CYVIVEXObjectIdentifier, BaseClass>();
        /// <summary>
        /// Maps an enum key to the identifier of a system object. The custom map below holds an
        /// optional customized counterpart for the same key, and TryGetCustomizedSystemObject looks
        /// there first.
        /// </summary>
        private Dictionary<SystemObjects, CYVIVEXObjectIdentifier> m_systemMapping = new Dictionary<SystemObjects, CYVIVEXObjectIdentifier>();
        private Dictionary<SystemObjects, CYVIVEXObjectIdentifier> m_customSystemMapping = new Dictionary<SystemObjects, CYVIVEXObjectIdentifier>();

        /// <summary>
        /// These four lists stay null until their Injected... property is first read; the property
        /// then creates an empty list.
        /// </summary>
        private CYVIVEXClassList<MetaClass>                    m_injectedMetaClasses;
        private CYVIVEXClassList<MetaClass>                    m_injectedClassifications;
        private CYVIVEXClassList<SelectiveList>                m_injectedSelectiveLists;
        private CYVIVEXClassList<MetaProperty>                 m_injectedMetaProperties;

        /// <summary>
        /// Guards m_systemMapping and m_customSystemMapping, and the writes to m_systemObjects.
        /// </summary>
        private object                                      systemObjectsLock = new object();

        #region System Settings

        private Dictionary<SystemSettings, SystemSetting>   m_systemSettings = new Dictionary<SystemSettings, SystemSetting>();
        private object                                      systemSettingsLock = new object();
        private List<String>                                m_signatureNames = new List<string>();

        //Contains the validity periode in milliseconds in order to determine to content change events
        private Int32                                       m_validityPeriode = -1;

        //Specifies if system rule should be taken into account or not
        private bool                                        m_performSystemRuleChecks = true;

        //Specifies whether the kernel is currently initializing or not
        private bool                                        m_initalization = true;

        /// <summary>
        /// Defines a unique ID for each specific configuration of the kernel.
        /// This ID might be used to define different configurations of the kernel in one configuration set.
        /// </summary>
        private Guid                                        m_ID = Guid.NewGuid();
        #endregion

        #region Data Access

        //Defines whether meta data editing is allowed
        private bool                                        m_MetaDataEditingEnabled = true;
        #endregion

        #region UIDs
        //Set of used ids
        private HashSet<Guid>                               m_ids = new HashSet<Guid>();
        /// <summary>
        /// Taken by ResetPropertyIDCache while it swaps in a new m_ids set.
        /// </summary>
        private object                                      m_idLock = new object();
        //Set of used proxy property ids
        private HashSet<Guid>                               m_proxyPropertyIds = new HashSet<Guid>();
        #endregion

        /// <summary>
        /// Set at the very end of Terminate. The finalizer checks it so Terminate does not run
        /// twice.
        /// </summary>
        private bool                                        m_terminated;
        private IChangeLogManager                           m_changeLogManager;
        private ICheckOutManager                            m_checkOutManager;
        private DocumentManager                             m_documentManager;
        #endregion
        #region Events

        /// <summary>
        /// Raised through newSession_SessionTerminated. Only sessions that CreateNewSession set up
        /// for validity watching are subscribed.
        /// </summary>
        public event SessionTerminatedHandler ActiveSessionTerminated;
        /// <summary>
        /// Forwarded from a watched session's ConnectionToUSAMLost event, with that session as
        /// sender.
        /// </summary>
        public event SessionTerminatedHandler ConnectionToUSAMLost;
        /// <summary>
        /// Raised by ChangeSystemSetting only after the new value has been stored, with the new
        /// value first and the old value second.
        /// </summary>
        public event SystemSettingChangedHandler SystemSettingChanged;
        #endregion

        #region Constructors / Destructor

        public delegate void                SessionTerminatedHandler(IUBIKSession sender);

        public delegate void                SystemSettingChangedHandler(SystemSettings key, string newValue, string oldValue);     
        #region private

        /// <summary>
        /// Private parameterless constructor, so outside code cannot create an environment without
        /// going through Init.
        /// </summary>
        private CYVIVEXEnvironment()
        {
        }

        #endregion

        /// <summary>
        /// No file system factory is given, so FileSystem later builds one from the data factory's
        /// path and database name. Session management is left unset here and is read from system
        /// settings in BeginInit.
        /// </summary>
        public CYVIVEXEnvironment(IDataFactory dataFactory, Int32 validityPeriode)
        {
            this.Init(dataFactory, validityPeriode, null, null, null);
        }

        public CYVIVEXEnvironment(IDataFactory dataFactory, Int32 validityPeriode, IFileSystemFactory fileSystemFactory)
        {
            this.Init(dataFactory, validityPeriode, fileSystemFactory, null, null);
        }

        /// <summary>
        /// An explicit session management type and URL. They take precedence over the system
        /// settings, because BeginInit only fills ConfiguredSessionManagement when it is still
        /// null.
        /// </summary>
        public CYVIVEXEnvironment(IDataFactory dataFactory, Int32 validityPeriode, IFileSystemFactory fileSystemFactory, SessionManagementType type, string webServiceUrl)
        {
            this.Init(dataFactory, validityPeriode, fileSystemFactory, type, webServiceUrl);
        }

        /// <summary>
        /// Runs Terminate from the finalizer when the environment was never terminated explicitly.
        /// </summary>
        ~CYVIVEXEnvironment()
        {
            if (!m_terminated)
                this.Terminate();
        }

        #endregion

        public Guid ID => m_ID;

        #region Utility
        /// <summary>
        /// Converts a string to an appropiate value type
        /// </summary>
        /// <param name="pType">the property type</param>
        /// <param name="value">the string value</param>
        /// <returns>a new typed allocated value</returns>
        /// <exception cref="System.Exception">will be thrown if you passed in a undefined property type</exception>
        public static Object ConvertTo(PropertyTypes pType, string value)
        {
            // Undefined is rejected before conversion. Any other type is handed to
            // PropertyValueUtility.TryConvert. If that fails, a FormatException quoting the input
            // is thrown instead of returning null.
            object result = null;
            if (pType == PropertyTypes.Undefined)
                throw new Exception("Cannot convert to 'PropertyTypes.Undefined'.");

            if (!PropertyValueUtility.TryConvert(value, pType, out result))
               throw new FormatException("Could not parse value '" + value + "'.");

            return result;
        }
        #endregion


        #region Database Operations

        /// <summary>
        /// Prepares the system for system definition initialization of the CYVIVEX database.
        /// </summary>
        public void BeginInit()
        {
            // Setting the flag again lets an environment that already finished EndInit go through
            // another initialization round.
            m_initalization = true;

            // Prepare the system for system definition initialization
            CYVIVEXDataFactory().PrepareSystemDefinitionInitialization();

            // The type and URL are read from the current system settings only when no constructor
            // supplied them. They are captured at this point, so later changes to those settings
            // do not affect the configuration object.
            if (this.ConfiguredSessionManagement == null)
                this.ConfiguredSessionManagement = new SessionManagement() { SessionType = this.ConfiguredSessionManagementType, Url = this.ConfiguredSesssionServiceUrl };
        }

        /// <summary>
        /// Finishes the Kernel initialization after everything is loaded.
        /// </summary>
        public void EndInit(bool ignoreSessionFail = false, string loginName = null, string domainName = null, string satelliteName = null, Tenant tenant = null)
        {
            // InternalEndInit runs first, so the factory is finalized and the initialization flag
            // is cleared before the login lookup and session creation below use them.
            InternalEndInit();

            // When no tenant is passed in, the login's primary tenant, if there is one, is
            // registered as a valid tenant with the factory and used for the session. An
            // explicitly passed tenant is not registered here.
            if (tenant == null)
            {
                var tenants = this.EvaluateTenantInformation(loginName, domainName);
                SetTenantInformation(tenants);
                if (tenants != null && tenants.Length > 0)
                    tenant = tenants[0];
            }
            InitializeCurrentSession(ignoreSessionFail, loginName, domainName, satelliteName, tenant);
        }

        /// <summary>
        /// Returns at most one tenant, the login's primary tenant. It returns null, never an empty
        /// array, when the login cannot be found or has no primary tenant.
        /// </summary>
        public Tenant[] EvaluateTenantInformation(string loginName, string domainName)
        {
            var login = CYVIVEX.Kernel.LoginFinder.Instance.GetLoginInstance(loginName, domainName, this);
            if (login != null && login.PrimaryTenant != null)
            {
                return new Tenant[] { login.PrimaryTenant };
            }
            return null;
        }

        private void SetTenantInformation(Tenant[] tenants)
        {
            // Does nothing for a null array. A missing factory makes CYVIVEXDataFactory() report
            // an assertion, and then nothing is registered either.
            if (tenants != null && this.CYVIVEXDataFactory() != null)
            {
                foreach (var tenant in tenants)
                {
                    this.CYVIVEXDataFactory().AddValidTenantUID(tenant.UID);
                }
            }
        }

        internal void InternalEndInit()
        {
            m_initalization = false;

            // In case of begin/end init scenario the Customizing instance is probably replaced by another instance in the session registry.
            // Therefore the current customizing instance have to be aligned again.
            if (this.Customizing != null)
                this.UpdateCurrentCustomizingInstance();

            //Finalize factory initialization
            CYVIVEXDataFactory().OnEnvironmentInitialized();
        }

        /// <summary>
        /// Deregisters the current customizing object from the factory, then loads it again by the
        /// same UID with ContentObject, so CurrentCustomizing points to the instance the factory
        /// now holds. The cast through object allows the conversion from the returned content type.
        /// </summary>
        protected void UpdateCurrentCustomizingInstance()
        {
            var uid = this.Customizing.UID;

            this.CYVIVEXDataFactory().DeRegisterInstance(this.Customizing, false);

            var customizing = CYVIVEXDataFactory().ContentObject(uid);
            this.CustomizingManager.CurrentCustomizing = (CustomizingClass)(object)customizing;
        }


        /// <summary>
        /// Sets the validity period through the virtual property, so overrides see it. It also
        /// points the factory back at this environment before anything else can use the factory.
        /// </summary>
        private void Init(IDataFactory dataFactory, Int32 validityPeriode, IFileSystemFactory fileSystemFactory, SessionManagementType? type, string webServiceUrl)
        {
            this.ValidityPeriode = validityPeriode;
            m_dataFactory = dataFactory;
            m_fileSystemFactory = fileSystemFactory;
            if (m_dataFactory != null)
                m_dataFactory.Environment = this;

            // A session management configuration is created only when a type is given. The URL may
            // be null.
            if (type != null && type.HasValue)
                this.ConfiguredSessionManagement = new SessionManagement() { SessionType = type.Value, Url = webServiceUrl };
        }

        /// <summary>
        /// Gets the configured SessionManagement <see cref="SessionManagement" />.
        /// </summary>
        protected SessionManagement ConfiguredSessionManagement { get;  set; }

        /// <summary>
        /// How sessions are managed: the type given at creation, else the configured one.
        /// </summary>
        public virtual SessionManagementType SessionManagementType => ConfiguredSessionManagement != null ? ConfiguredSessionManagement.SessionType : ConfiguredSessionManagementType;

        public virtual bool         IsInitializing()
        {
            return m_initalization;
        }


        /// <summary>
        /// The current session is shut down first. Then plugins, language, proxy, customizing and
        /// the local session manager are terminated, followed by the ACM context, the data factory,
        /// the classification classes and the checkout and custom-code helpers. After that the
        /// registries are cleared and references dropped. m_terminated is set last.
        /// </summary>
        public virtual void Terminate()
        {
            // For newer session management types, a 'normal' terminating occurs in the LAS or GAS and
            // this is caused by an explicitly termination of each application.
            // Unfortunately unloading of CYVIVEX applications doesn't occur in every case, so that possible session definitions
            // in the LAS or GAS are not affected and will exist for a limited time. Also the IUBIKSession instances are alive.
            // As the IUBIKSession instances are listening events, such instances may raise events that cause more problems then anything else.
            // Thus it is necessary to ensure that such IUBIKSession instances are terminating properly.
            if (CurrentSession() != null && m_currentSession != null)
            {
                bool success = true;
                // Under LAS_Management the session is first deregistered through the USAM invoker.
                // In every other mode success stays true and the session is terminated directly.
                if (this.GetSessionManagementType() == SessionManagementType.LAS_Management)
                    success = this.USAMInvoker.DeRegisterSession(m_currentSession.UID);

                if (success)
                {
                    // If the session is not terminated within the USAM.DeRegisterSession
                    // then terminating the session explicitly within the following bloc.
                    // Only if the session was terminated successfully the variable m_currentSession can be reseted.
                    if (CurrentSession().Terminate())
                        m_currentSession = null;
                }
                else
                {
                    // When deregistration fails, the session is ended through InternalTerminate
                    // and the field is cleared without checking a result.
                    m_currentSession.InternalTerminate();
                    m_currentSession = null;
                }
            }

            this.SystemEnabled = false;

            //Terminate plugins
            if (m_injectionManager != null)
            {
                m_injectionManager.Terminate();
                m_injectionManager = null;
            }

            if (m_languageManager != null)
            {
                m_languageManager.Terminate();
                m_languageManager = null;
            }

            if (m_proxyManager != null)
            {
                m_proxyManager.Terminate();
                m_proxyManager = null;
            }

            if (m_customizingManager != null)
            {
                m_customizingManager.Terminate();
                m_customizingManager = null;
            }

            if (m_sessionMng != null)
            {
                m_sessionMng.Terminate();
                m_sessionMng = null;
            }

            CYVIVEX.Content.ACM.Context.Terminate();

            // The null check goes through CYVIVEXDataFactory(), which reports an assertion when no
            // factory is set. After termination the factory field is null.
            if (this.CYVIVEXDataFactory() != null)
            {
                CYVIVEXDataFactory().Terminate();
                m_dataFactory = null;
            }

            //Terminate classification classes
            LiveValueClassification.Terminate();
            MinMaxValueClassification.Terminate();
            MinNormMaxValueClassification.Terminate();

            //Terminate proxy reference manager
            ProxyReferenceManager.Terminate();

            //Terminate checkout manager
            if (m_checkOutManager != null)
            {
                m_checkOutManager.Terminate();
                m_checkOutManager = null;
            }

            CustomCodeUtility.Terminate();
            ProxyReferenceManager.Terminate();

            // Reset property id cache
            this.ResetPropertyIDCache();
            // The push data manager is only dropped, without a Terminate call. GetPushDataManager
            // creates a new one on its next use.
            m_pushDataManager = null;

            // The cached system objects, settings, strings, assemblies and signature names are
            // emptied. Lookups after this point find nothing unless the registries are filled
            // again.
            m_systemObjects.Clear();
            m_systemSettings.Clear();
            m_systemNames.Clear();
            m_systemNamesReverse.Clear();
            m_assemblies.Clear();
            m_signatureNames.Clear();

            m_fileSystem = null;
            m_fileSystemFactory = null;
            m_usamInvoker = null;
            this.ConfiguredSessionManagement = null;
            this.m_changeLogManager = null;
            this.m_documentManager = null;

            this.m_terminated = true;
        }


        /// <summary>
        /// Returns true if the current environment can be used for business.
        /// </summary>
        /// <returns>false if Initializing or Terminated.</returns>
        public virtual bool         Active()
        {
            // False while initializing, which is the state from construction until EndInit, and
            // after Terminate.
            return !(IsInitializing() || m_terminated);
        }

        public virtual bool         MetaDataEditingEnabled()
        {
            // Defaults to true. Only SetMetaDataEditingEnabled changes it.
            return m_MetaDataEditingEnabled;
        }
        
        public void                 SetMetaDataEditingEnabled(bool value)
        {
            m_MetaDataEditingEnabled = value;
        }

        /// <summary>
        /// The period is in milliseconds. A negative value switches content change handling off
        /// through ContentUpdateActive.
        /// </summary>
        public virtual int          ValidityPeriode
        {
            get => m_validityPeriode;
            set => m_validityPeriode = value;
        }

        public virtual bool ContentUpdateActive
        {
            // For example, 0 gives true and -1 gives false.
            get => m_validityPeriode >= 0;
        }

        #endregion

        #region Language Services

        /// <summary>
        /// Returns the (localized) description for the given id (database resource key) or the default description if the database is not initialized.
        /// </summary>
        public virtual string       GetDescription(string id, string defaultDescription = null, int idx = -1)
        {
            // During initialization the default description is returned without touching
            // LanguageManager. Reading that property would create the manager lazily.
            if (!m_initalization)
            {
                // The LanguageManager property never returns null, so this always asks the
                // manager. The index idx and the default are passed along, and the default is also
                // returned when no localized text is found.
                if (this.LanguageManager != null && this.LanguageManager.TryGetLocalizedDescription(id, out var session, idx, defaultDescription))
                    return session;
                return defaultDescription;
            }
            return defaultDescription;
        }

        public virtual Int32        GetLanguageCount()
        {
            // Reads the Languages system setting as an integer, for example "3" gives 3. A missing
            // or non-numeric setting gives 0. SetLanguageInfo writes this setting.
            var value = "";
            if (TryGetSystemSetting(SystemSettings.Languages, out value))
            {
                int languageCount;
                if (Int32.TryParse(value, out languageCount))
                    return languageCount;
            }
            return 0;
        }

        public virtual CYVIVEXClassList<Language> GetLanguages()
        {
            return this.LanguageManager.Languages;
        }

        public virtual Int32 GetCurrentLanguage()
        {
            return this.LanguageManager.CurrentLanguageIndex;
        }

        public virtual Int32 GetReferenceLanguage()
        {
            return this.LanguageManager.ReferenceLanguageIndex;
        }

        public virtual void SetCurrentLanguage(int languageID)
        {
            // The upper bound comes from the Languages setting, not from the loaded language list.
            // Indexes outside 0 to count-1 are ignored without any error.
            if (0 <= languageID && languageID < this.GetLanguageCount())
                this.LanguageManager.CurrentLanguageIndex = languageID;
        }

        public virtual CultureInfo GetCurrentCultureInfo()
        {
            var language = GetCurrentLanguageObject();
            if (language != null)
            {
                try
                {
                    // The language name is lowercased and used as a culture name. If the culture
                    // is unknown, GetCultureInfo throws CultureNotFoundException; it is swallowed
                    // and null is returned.
                    return CultureInfo.GetCultureInfo(language.Name.ToLower());
                }
                catch (Exception) { }
            }
            return null;
        }

        /// <summary>
        /// An exact, case-insensitive name match wins at once. Otherwise the last language whose
        /// name is a prefix of the culture name is chosen. For example, culture "de-AT" with
        /// languages [en, de] has no exact match, and "de" at list position 1 is selected.
        /// </summary>
        public virtual void SetCurrentLanguage(CultureInfo languageInfo)
        {
            int secondBestIndex = -1;
            int index = 0;
            foreach (var language in this.LanguageManager.Languages)
            {
                if (languageInfo.Name.ToLower() == language.Name.ToLower())
                {
                    // The list position is passed as the language index, so the language count
                    // check in SetCurrentLanguage(int) still applies.
                    SetCurrentLanguage(index);
                    return;
                }
                else if(languageInfo.Name.ToLower().StartsWith(language.Name.ToLower()))
                {
                    secondBestIndex = index;
                }
                index++;
            }
            if (secondBestIndex >= 0)
                SetCurrentLanguage(secondBestIndex);
        }

        public virtual void SetLanguageInfo(CYVIVEXClassList<Language> languages)
        {
            if (languages != null)
            {
                if (this.LanguageManager != null)
                {
                    // The given list replaces the manager's list and is then sorted in place.
                    this.LanguageManager.Languages = languages;
                    this.LanguageManager.Languages.Sort();
                }
                // The current index is reset, then set to 0 when the list is not empty, so after
                // new languages are loaded the first language in sort order is current.
                this.LanguageManager.CurrentLanguageIndex = -1;
                if (this.LanguageManager.CurrentLanguageIndex == -1 && this.LanguageManager.Languages != null && this.LanguageManager.Languages.Count > 0)
                    this.LanguageManager.CurrentLanguageIndex = 0;

                // The reference index is taken from the OrderID of the first language flagged as
                // reference language. If none is flagged, the previous reference index is kept.
                for (int i = 0; i < languages.Count; i++)
                {
                    var lang = languages[i];
                    if (lang.IsReferenceLanguage)
                    {
                        this.LanguageManager.ReferenceLanguageIndex = lang.OrderID;
                        break;
                    }
                }
                // This both saves the count to the database and updates the in-memory Languages
                // setting, which raises SystemSettingChanged.
                UpdateSystemSettingInDatabase(SystemSettings.Languages, languages.Count.ToString());
            }
        }

        public void SetReferenceLanguageIndex(int refIndex)
        {
            if (this.GetLanguageCount() > refIndex)
            {
                // Despite its name, this counts how many languages are currently flagged as
                // reference language.
                Int32 oldReferenceLanguageIndex = 0;
                foreach (var l in this.LanguageManager.Languages)
                {
                    if (l.IsReferenceLanguage)
                        oldReferenceLanguageIndex++;
                }
                // Nothing happens when the target is already the one and only reference language.
                if (!(this.LanguageManager.Languages[refIndex].IsReferenceLanguage && oldReferenceLanguageIndex == 1))
                {
                    BaseProperty property = null;
                    for (Int32 i = 0; i < this.GetLanguageCount(); i++)
                    {
                        // Only the other languages are visited, so the value written is always
                        // false. Each of them is saved shallowly if it is unsaved and saving is
                        // allowed. The target language itself is recorded only through
                        // ReferenceLanguageIndex.
                        if (i != refIndex)
                        {
                            if (this.LanguageManager.Languages[i].TryGetProperty("REFERENCELANG", out property))
                            {
                                property.SetValue(i == refIndex);
                                if (!this.LanguageManager.Languages[i].IsSaved() && this.LanguageManager.Languages[i].SaveAllowed())
                                {
                                    this.LanguageManager.Languages[i].ShallowSave();
                                }
                            }
                        }
                    }
                    this.LanguageManager.ReferenceLanguageIndex = refIndex;
                }
            }
        }

        /// <summary>
        /// Finds the language whose OrderID equals the manager's current index. It returns null
        /// when no language matches, for example when the index is -1.
        /// </summary>
        protected virtual Language GetCurrentLanguageObject()
        {
            foreach (var language in this.LanguageManager.Languages)
            {
                if (language.OrderID == this.GetCurrentLanguage())
                {
                    return language;
                }
            }
            return null;
        }

        /// <summary>
        /// Only Date produces a non-empty result: the current language's DateTimeFormatString.
        /// Every other property type, and Date without a current language, returns an empty string.
        /// </summary>
        public virtual String       SystemFormatString(PropertyTypes propType)
        {
            if (propType == PropertyTypes.Date)
            {
                var curLangObj = GetCurrentLanguageObject();

                if (curLangObj != null)
                {
                    return curLangObj.DateTimeFormatString;
                }
            }
            else
            {
                return "";
            }
            return "";
        }

        #endregion

        #region Assembly Searches

        public virtual Assembly     GetAssembly(String assemblyName)
        {
            Assembly session;
            // Returns null for names that are not registered. A null name makes the dictionary
            // throw ArgumentNullException.
            if (m_assemblies.TryGetValue(assemblyName, out session))
                return session;

            return null;
        }

        public virtual bool         RemoveAssembly(String assemblyName)
        {
            // A blank name reports an assertion with code 10400 and returns false. No removal is
            // attempted.
            if (String.IsNullOrWhiteSpace(assemblyName))
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10400, this);
                return false;
            }
            return m_assemblies.Remove(assemblyName);
        }

        public virtual bool         AddAssembly(String assemblyName, Assembly assembly)
        {
            if (String.IsNullOrWhiteSpace(assemblyName))
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10401, this);
                return false;
            }

            if (assembly == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10402, this);
                return false;
            }

            // The first registration of a name wins. A second AddAssembly with the same name
            // returns false and keeps the existing assembly.
            if (!m_assemblies.ContainsKey(assemblyName))
            {
                m_assemblies.Add(assemblyName, assembly);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so callers change the registry directly through
        /// it.
        /// </summary>
        public virtual Dictionary<String, Assembly>     Assemblies { get { return m_assemblies; } }
 
        /// <summary>
        /// Tries the sources in order and returns the first match: generic construction, this
        /// kernel's own assembly, the customizing assembly, the registered assemblies, and finally
        /// every assembly loaded in the AppDomain. Exceptions are logged with code 9, and the
        /// method then returns null.
        /// </summary>
        public virtual Type         GetTypeFromAssemblies(String typeName)
        {
            if (String.IsNullOrWhiteSpace(typeName))
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10403, this);
                return null;
            }

            try
            {
                // Handle generic types
                if (typeName.Contains("<"))
                {
                    // Handles exactly one type argument, cut out between the first '<' and the
                    // first '>'. For example, "List<Foo>" is looked up as "List`1" with argument
                    // "Foo". If either part does not resolve, the whole string is searched below
                    // as a plain type name.
                    var genTypeStart = typeName.IndexOf("<");
                    var genTypeEnd = typeName.IndexOf(">");
                    var genericTypeName = typeName.Substring(0, genTypeStart) + "`1";
                    var genericArgumentTypeName = typeName.Substring(genTypeStart + 1, (genTypeEnd - genTypeStart) - 1);
                    var genericTypeInfo = GetTypeFromAssemblies(genericTypeName);
                    var genericArgumentTypeInfo = GetTypeFromAssemblies(genericArgumentTypeName);

                    if (genericTypeInfo != null && genericArgumentTypeInfo != null)
                    {
                        var typeInfo = genericTypeInfo.MakeGenericType(genericArgumentTypeInfo);
                        if (typeInfo != null)
                            return typeInfo;
                    }
                }

                Type session;
                session = Assembly.GetExecutingAssembly().GetType(typeName);
                if (session != null)
                    return session;

                //first we try to get the class from the customizing assembly
                if (this.Customizing != null && this.CustomizingManager != null && this.CustomizingManager.CustomizingAssembly != null)
                {
                    //Check if we can load references of the customizing assembly
                    if (!customizingAssemblyCheckedOnce)
                        TestLoadingOfCustomizingAssembly(this.CustomizingManager.CustomizingAssembly);

                    session = this.CustomizingManager.CustomizingAssembly.GetType(typeName);
                    if (session != null)
                        return session;
                }

                foreach (var assembly in m_assemblies)
                {
                    session = assembly.Value.GetType(typeName);
                    if (session != null)
                        return session;
                }

                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    session = assembly.GetType(typeName);
                    if (session != null)
                        return session;
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(9, this, ex);
            }

            return null;
        }

        /// <summary>
        /// The flag is set before the probe, so even a failing probe is not repeated. Reading
        /// DefinedTypes forces every type to load and raises ReflectionTypeLoadException when a
        /// reference is missing.
        /// </summary>
        private void TestLoadingOfCustomizingAssembly(Assembly assembly)
        {
            if (assembly != null)
            {
                customizingAssemblyCheckedOnce = true;
                //Check if the assembly can be loaded. By checking property DefinedTypes a ReflectionTypeLoadException will be thrown.
                try
                {
                    var e = assembly.DefinedTypes;
                }
                catch (ReflectionTypeLoadException exc)
                {
                    //ReflectionTypeLoadException occured
                    CYVIVEXKernel.LogException(605, this, exc);

                    // Loader exceptions are grouped by message. For example, twenty types failing
                    // on the same missing reference produce one extra log entry instead of twenty.
                    var loggedLoaderExceptions = new Dictionary<String, Exception>();

                    //Iterate over bound exceptions, reduce multiple occured identical loader exceptions
                    foreach (var lex in exc.LoaderExceptions)
                    {
                        var message = lex.Message;

                        if (!loggedLoaderExceptions.ContainsKey(message))
                        {
                            loggedLoaderExceptions.Add(message, lex);
                        }
                    }

                    foreach (var dLex in loggedLoaderExceptions.Values)
                    {
                        CYVIVEXKernel.LogException(605, this, dLex);
                    }
                }
            }
        }

        #endregion

        #region Customizing Services

        public virtual AbstractCustomizingManager CustomizingManager
        {
            get => m_customizingManager;
            // Only code inside the assembly can replace the manager. InitCustomizing and
            // PreInitCustomizing do so by creating a new instance each time.
            internal set => m_customizingManager = value;
        }

        /// <summary>
        ///    Returns the current Customizing hosting information about business data handling.
        /// </summary>
        public virtual CustomizingClass Customizing
        {
            get
            {
                if (this.CustomizingManager != null)
                    return this.CustomizingManager.CurrentCustomizing;

                return null;
            }
        }
        /// <summary>
        /// The binaries deployment type is evaluated against this environment. Database deployment
        /// gets the database-backed manager; every other value gets the file-based
        /// CustomizingManager.
        /// </summary>
        public virtual AbstractCustomizingManager CreateCustomizingManagerInstance(bool withUI)
        {
            AbstractCustomizingManager result = null;
            if (AbstractCustomizingManager.GetBinariesDeploymentType(this).Equals(BinariesDeploymentTypes.Database))
            {
                result = new DatabaseCustomizingManager(this, withUI);
            }
            else
            {
                result = new CustomizingManager(this, withUI);
            }
            return result;
        }
        /// <summary>
        /// Uses the same choice as CreateCustomizingManagerInstance. Only the database variant
        /// receives the customizing object.
        /// </summary>
        public virtual AbstractDeploymentManager CreateDeploymentManagerInstance(CustomizingClass customizing)
        {
            AbstractDeploymentManager result = null;
            if (AbstractCustomizingManager.GetBinariesDeploymentType(this).Equals(BinariesDeploymentTypes.Database))
            {
                result = new DatabaseDeploymentManager(customizing, this);
            }
            else
            {
                result = new FileBasedDeploymentManager(this);
            }
            return result;
        }
        public virtual void InitCustomizing()
        {
            // An empty version string means no forced version, so SetCustomizing lets the manager
            // pick the assembly.
            this.InitCustomizing(true, "");
        }
        public virtual void InitCustomizing(bool withUI)
        {
            InitCustomizing(withUI, "");
        }
        /// <summary>
        /// Always replaces the customizing manager before the assembly is set. The result is
        /// whatever SetCustomizingAssembly reports.
        /// </summary>
        public virtual bool InitCustomizing(bool withUI, string version)
        {
            this.CustomizingManager = CreateCustomizingManagerInstance(withUI);

            return this.SetCustomizing(version, false);
        }
        /// <summary>
        /// Creates a new manager and reports two versions. The server version comes from the
        /// current customizing object, and the local version is the last entry of
        /// GetAvailableLocalVersions. Either one is null when it is not available.
        /// </summary>
        public virtual void PreInitCustomizing(bool withUI, out Version serverVersion, out Version localVersion)
        {
            this.CustomizingManager = CreateCustomizingManagerInstance(withUI);
            serverVersion = null;
            Version[] localVersions;
            if (this.CustomizingManager != null)
            {
                var customizing = this.CustomizingManager.CurrentCustomizing;
                if (customizing != null)
                {
                    serverVersion = AbstractCustomizingManager.CustomizingToVersion(customizing);
                }
            }
            localVersions = this.CustomizingManager.GetAvailableLocalVersions();
            localVersion = (localVersions != null && localVersions.Length > 0) ? localVersions.Last() : null;
        }
        public virtual bool SetCustomizing(string forcedVersion = "", bool loadSymbols = false)
        {
            Version forcedVersionObject = null;
            // The forced version is parsed only when a manager exists. A parse failure is logged
            // as warning 20605 and the method continues with no forced version.
            if (!String.IsNullOrEmpty(forcedVersion))
            {
                try
                {
                    // Lookup the current customizing and check its version (expected is an enumaretion of | (format does checking of length)).
                    // If versions are equal there is no need for reinitialization of the customizing.
                    if (this.CustomizingManager != null)
                        forcedVersionObject = AbstractCustomizingManager.StringToVersion(forcedVersion);
                }
                catch
                {
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20605, this, "Command line error!");
                }
            }
            return this.CustomizingManager.SetCustomizingAssembly(forcedVersionObject, loadSymbols);
        }

        #endregion

        #region Data Handling

        /// <summary>
        /// Gets the related factory instance. (CYVIVEX.Data.Business.AbstractBusinessFactory).
        /// </summary>
        public virtual IDataFactory DataFactory => m_dataFactory;

        /// <summary>
        ///     Returns the file system factory instance used within the CYVIVEX environment or potentially has been used.
        ///     If there is no factory instance available then null will be returned.
        /// </summary>
        public virtual IFileSystemFactory FileSystemFactory => m_fileSystemFactory;

        /// <summary>
        /// Allow to do some rule checks
        /// </summary>
        public virtual bool PerformSystemRuleChecks
        {
            get => m_performSystemRuleChecks;
            set => m_performSystemRuleChecks = value;
        }

        /// <summary>
        ///     Returns the CYVIVEX Datafactory instance
        /// </summary>
        public virtual IUBIKDataFactory CYVIVEXDataFactory()
        {
            // Every call checks again. A missing factory reports assertion 10080, and a factory
            // that is not an IUBIKDataFactory reports 10081. In both cases null is returned if the
            // assertion does not throw.
            if (this.DataFactory == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10080, this);
                return null;
            }
            if (!(this.DataFactory is IUBIKDataFactory))
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10081, this);
                return null;
            }
            return (IUBIKDataFactory)this.DataFactory;
        }
        #endregion

        #region System Strings Handling

        public virtual bool         AddSystemString(Int32 key, String value, bool isSignature)
        {
            // An integer that is not a defined SystemStrings value returns false without an
            // assertion. Exceptions are logged with code 17.
            try
            {
                if (Enum.IsDefined(typeof(SystemStrings), key))
                {
                    var sysString = (SystemStrings)key;
                    return AddSystemString(sysString, value, isSignature);
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(17, this, ex);
            }
            return false;
        }


        public virtual bool         AddSystemString(SystemStrings key, String value)
        {
            return AddSystemString(key, value, false);
        }

        public virtual bool         AddSystemString(SystemStrings key, String value, bool isSignature)
        {
            // An empty or null value reports assertion 10094. For each key the first registration
            // wins; later calls return false and leave the reverse map and the signature list
            // unchanged.
            if (String.IsNullOrEmpty(value))
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10094, this);
                return false;
            }

            if (!m_systemNames.ContainsKey(key))
            {
                var sysString = new SystemString(value, isSignature);
                m_systemNames.Add(key, sysString);

                // The ContainsKey check keeps Dictionary.Add from throwing when a different key
                // already registered the same string value.
                if (!String.IsNullOrEmpty(value) && !m_systemNamesReverse.ContainsKey(value))
                {
                    m_systemNamesReverse.Add(value, key);
                }
                // Signature names are kept distinct. A value registered under two keys as a
                // signature appears in the list once.
                if (isSignature && !m_signatureNames.Contains(value))
                    m_signatureNames.Add(value);
                return true;
            }
            return false;
        }

        public virtual bool         TryGetSystemString(Int32 key, out String value)
        {
            value = null;
            try
            {
                // Undefined integers return false with value set to null. Exceptions are logged
                // with code 18.
                if (Enum.IsDefined(typeof(SystemStrings), key))
                {
                    var sysString = (SystemStrings)key;
                    return TryGetSystemString(sysString, out value);
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(18, this, ex);
            }
            return false;
        }

        public virtual bool         TryGetSystemString(SystemStrings key, out String value)
        {
            value = null;
            if (m_systemNames.TryGetValue(key, out var sysString))
            {
                value = sysString.sysName;
                return true;
            }
            return false;
        }


        /// <summary>
        /// Returns a new array on every read, so callers cannot change the internal list through
        /// it.
        /// </summary>
        public virtual String[]     SignatureNames => m_signatureNames.ToArray();

        public virtual bool         IsSignatureName(string name)
        {
            return (String.IsNullOrEmpty(name)) ? false : m_signatureNames.Contains(name);
        }

        /// <summary>
        /// Built from the reverse map, so each distinct string value appears once even when several
        /// keys share it.
        /// </summary>
        public virtual String[]     SystemStrings => m_systemNamesReverse.Keys.ToArray();

        public virtual bool         IsSystemString(String stringValue)
        {
            if (String.IsNullOrEmpty(stringValue))
                return false;

            // Strings that StringUtility considers reserved count as system strings even if they
            // were never registered here.
            if (StringUtility.IsSystemReservedString(stringValue))
                return true;

            return m_systemNamesReverse.ContainsKey(stringValue);
        }

        public virtual bool         TryGetSystemStringID(String value, out SystemStrings systemString)
        {
            // default value is undefined
            systemString = CYVIVEX.Kernel.SystemStrings.undefined;
            // TryGetValue overwrites the preset value: on a miss the output becomes the enum's
            // default value. A null value makes the dictionary throw ArgumentNullException.
            return m_systemNamesReverse.TryGetValue(value, out systemString);
        }
        #endregion

        #region System Object Handling

        /// <summary>
        /// Only caches the object, without creating a key mapping. The identifier uses the object's
        /// meta class UID, or Guid.Empty when MetaClass is null. An object already cached under
        /// that identifier is kept.
        /// </summary>
        public virtual void         AddSystemObject(BaseClass systemObject)
        {
            lock (systemObjectsLock)
            {
                var sysObjectIdentifier = new CYVIVEXObjectIdentifier(systemObject.MetaClass?.UID ?? Guid.Empty, systemObject.UID);
                if (!m_systemObjects.ContainsKey(sysObjectIdentifier))
                    m_systemObjects.Add(sysObjectIdentifier, systemObject);
            }
        }

        /// <summary>
        /// An empty UID or an undefined key returns false without an assertion. Only the mappings
        /// are recorded, without an object, so TryGetSystemObject loads the object later.
        /// Exceptions are logged with code 10.
        /// </summary>
        public virtual bool         AddSystemObject(Int32 key, Guid uid, Guid metaClassUID, Guid? customUID = null, Guid? customMetaUID = null)
        {
            try
            {
                var guidEmpty = new Guid();
                if (!guidEmpty.Equals(uid) && Enum.IsDefined(typeof(SystemObjects), key))
                {
                    var sysObject = (SystemObjects)key;
                    return AddSystemObject(sysObject, uid, null, metaClassUID, customUID, customMetaUID);
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(10, this, ex);
            }
            return false;
        }

        /// <summary>
        /// Registers the mapping of a system object (and of its customizable counterpart) under
        /// the key, without the object itself.
        /// </summary>
        public virtual bool         AddSystemObject(SystemObjects key, Guid uid, Guid metaClassUID, Guid? customUID = null, Guid? customMetaUID = null)
        {
            // Casts to int and goes through the integer overload, so the Enum.IsDefined and
            // empty-UID checks apply here too.
            return AddSystemObject((int)key, uid, metaClassUID, customUID, customMetaUID);
        }

        /// <summary>
        /// A null object reports assertion 10096. An object with an empty UID returns false without
        /// an assertion. Otherwise the mapping is created, with ClassID as meta class UID, and the
        /// object is cached right away.
        /// </summary>
        public virtual bool         AddSystemObject(SystemObjects key, BaseClass systemObject)
        {
            if (systemObject == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10096, this);
                return false;
            }
            var metaClassUID = systemObject.ClassID;
            var guidEmpty = new Guid();
            if (!guidEmpty.Equals(systemObject.UID))
            {
                return this.AddSystemObject(key, systemObject.UID, systemObject, metaClassUID, null, null);
            }
            return false;
        }

        /// <summary>
        /// An empty UID reports assertion 10095. For each key the last registration wins: an
        /// existing mapping is replaced, not rejected.
        /// </summary>
        private bool                AddSystemObject(SystemObjects key, Guid uid, BaseClass systemObject, Guid metaClassUID, Guid? customUID, Guid? customMetaUID)
        {
            if (uid.Equals(Guid.Empty))
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10095, this);
                return false;
            }

            lock (systemObjectsLock)
            {
                if (m_systemMapping.ContainsKey(key))
                    m_systemMapping.Remove(key);
                
                var uids = new CYVIVEXObjectIdentifier(metaClassUID, uid);

                CYVIVEXObjectIdentifier customUids = null;
                // Without customMetaUID, the custom identifier gets a newly generated GUID as its
                // meta class part.
                if (customUID != null)
                    customUids = new CYVIVEXObjectIdentifier(customMetaUID ?? Guid.NewGuid(), (Guid)customUID);

                m_systemMapping.Add(key, uids);

                if (systemObject != null)
                {
                    // A cached object with the same identifier is replaced by the new one.
                    if (m_systemObjects.ContainsKey(uids))
                        m_systemObjects.Remove(uids);
                    m_systemObjects.Add(uids, systemObject);
                }

                // When customUID is null, an existing custom mapping for the key is left
                // unchanged.
                if (customUids != null)
                {
                    if (m_customSystemMapping.ContainsKey(key))
                        m_customSystemMapping.Remove(key);

                    m_customSystemMapping.Add(key, customUids);
                }
            }
            return true;
        }

        /// <summary>
        /// Reads only the mapping and never touches the database. It returns the object UID, not
        /// the meta class UID.
        /// </summary>
        public virtual bool         TryGetSystemObjectUID(SystemObjects key, out Guid uid)
        {
            uid = Guid.Empty;

            lock (systemObjectsLock)
            {
                if (m_systemMapping.TryGetValue(key, out var sysObject))
                {
                    uid = sysObject.ID;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Without a mapping it returns false. With a mapping it uses the cached object if there is
        /// one; otherwise it loads the meta class and the object through the factory and caches the
        /// result.
        /// </summary>
        public virtual bool         TryGetSystemObject(SystemObjects key, out BaseClass systemObject)
        {
            systemObject = null;
            
            CYVIVEXObjectIdentifier sysObjectIdentifier;
            bool mappingFound;

            lock (systemObjectsLock)
            {
                mappingFound = m_systemMapping.TryGetValue(key, out sysObjectIdentifier);
            }
            //Only if the object can be found in the cache dictionary the cache can be used (otherwise always query DB)
            if (mappingFound && !m_systemObjects.TryGetValue(sysObjectIdentifier, out systemObject) && this.CYVIVEXDataFactory() != null)
            {
                var metaClass = this.CYVIVEXDataFactory().MetaClass(sysObjectIdentifier.MetaID);
                if (metaClass != null)
                {
                    systemObject = CYVIVEXDataFactory().GetBaseObject(metaClass, sysObjectIdentifier.ID);
                    if (systemObject != null)
                    {
                        lock (systemObjectsLock)
                        {
                            // If another thread cached the same identifier meanwhile, that
                            // instance is returned instead, so all callers share one object.
                            if (!m_systemObjects.ContainsKey(sysObjectIdentifier))
                                m_systemObjects.Add(sysObjectIdentifier, systemObject);
                            else
                                systemObject = m_systemObjects[sysObjectIdentifier];
                        }
                    }
                }
            }
            return systemObject != null;
        }

        /// <summary>
        /// Tries to get the customized system object given by its meta class system object key.
        /// </summary>
        /// <typeparam name="T">Type of system object the customized system object is derived from.</typeparam>
        /// <param name="key">the key of the system object.</param>
        /// <param name="systemObject">the customized system object or null.</param>
        /// <returns>true of the system object was found, otherwise false.</returns>
        public bool                 TryGetCustomizedSystemObject<T>(SystemObjects key, out T systemObject) 
                                        where T : BaseClass
        {
            BaseClass sysObject = null;
            if (this.TryGetCustomizedSystemObject(key, out sysObject))
            {
                // The cast throws InvalidCastException when the stored object is not a T.
                systemObject = (T)sysObject;
                return true;
            }
            systemObject = null;
            return false;
        }

        public virtual bool         TryGetCustomizedSystemObject(SystemObjects key, out BaseClass systemObject)
        {
            systemObject = null;

            CYVIVEXObjectIdentifier sysObjectIdentifier;
            bool mappingFound;

            // The customized mapping takes precedence. Without one, the standard mapping for the
            // key is used.
            lock (systemObjectsLock)
            {
                mappingFound = m_customSystemMapping.TryGetValue(key, out sysObjectIdentifier);
                if (!mappingFound)
                    mappingFound = m_systemMapping.TryGetValue(key, out sysObjectIdentifier);
            }

            if (!mappingFound)
                return false;

            //Only if the object can be found in the cache dictionary the cache can be used (otherwise always query DB)
            if (!m_systemObjects.TryGetValue(sysObjectIdentifier, out systemObject) && this.CYVIVEXDataFactory() != null)
            {
                var metaClass = this.CYVIVEXDataFactory().MetaClass(sysObjectIdentifier.MetaID);
                if (metaClass != null)
                {
                    systemObject = CYVIVEXDataFactory().GetBaseObject(metaClass, sysObjectIdentifier.ID);
                    if (systemObject != null)
                    {
                        lock (systemObjectsLock)
                        {
                            m_systemObjects.Add(sysObjectIdentifier, systemObject);
                        }
                    }
                }
            }
            if (systemObject != null)
                return true;

            // When the customized object cannot be loaded, the standard system object for the key
            // is tried as a last step.
            return this.TryGetSystemObject(key, out systemObject) && systemObject != null;
        }

        public virtual MetaClass    GetSystemMetaClass(SystemObjects key)
        {
            BaseClass sysObject;

            if (TryGetSystemObject(key, out sysObject))
            {
                // Returns null when the object exists but is not a MetaClass.
                if (sysObject is MetaClass)
                    return (MetaClass)sysObject;
            }
            return null;
        }

        public virtual Relationship GetSystemRelation(SystemObjects key)
        {
            // Monitor locks are re-entrant, so TryGetSystemObject can take the same lock again on
            // this thread. A database load then happens while the lock is held.
            lock (systemObjectsLock)
            {
                if (TryGetSystemObject(key, out var sysObject))
                {
                    if (sysObject is Relationship)
                        return (Relationship)sysObject;
                }
            }
            return null;
        }

        public virtual SystemObjects GetSystemObjectID(Guid uid)
        {
            // A linear scan over the standard mappings only; custom mappings are not searched. If
            // several keys map to the same UID, which key is returned depends on dictionary order.
            lock (systemObjectsLock)
            {
                foreach (var keyValuePair in m_systemMapping)
                {
                    if (keyValuePair.Value.ID.Equals(uid))
                        return keyValuePair.Key;
                }
            }
            return SystemObjects.undefined;
        }

        /// <summary>
        /// Looks up only identifiers that carry an empty meta class UID. Whether entries added with
        /// a real meta class match depends on the equality rules of CYVIVEXObjectIdentifier.
        /// </summary>
        public virtual bool         TryGetSystemObject(Guid uid, out BaseClass systemObject)
        {
            var ids = new CYVIVEXObjectIdentifier(Guid.Empty, uid);
            systemObject = null;
            lock (systemObjectsLock)
            {
                return m_systemObjects.TryGetValue(ids, out systemObject);
            }
        }

        #endregion

        #region System Settings Handling

        public virtual bool         AddSystemSetting(Int32 key, String value)
        {
            return AddSystemSetting(key, value, null);
        }

        /// <summary>
        /// The integer is cast without an Enum.IsDefined check, so any integer becomes a key.
        /// Exceptions are logged with code 19.
        /// </summary>
        public virtual bool         AddSystemSetting(Int32 key, String value, String description)
        {
            try
            {
                var sysSetting = (SystemSettings)key;
                return AddSystemSetting(sysSetting, value, description);
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(19, this, ex);
            }
            return false;
        }

        public virtual bool         AddSystemSetting(SystemSettings key, String value)
        {
            return AddSystemSetting(key, value, null);
        }

        public virtual bool         AddSystemSetting(SystemSettings key, String value, String description)
        {
            lock (systemSettingsLock)
            {
                // For each key the first registration wins. Replacing a value needs
                // ChangeSystemSetting, which removes the entry first.
                if (!m_systemSettings.ContainsKey(key))
                {
                    var sysSetting = new SystemSetting(value, description);
                    m_systemSettings.Add(key, sysSetting);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A missing key gives a default setting, so oldValue is null and the value is simply
        /// added. The description is replaced as well, and null clears it. The event is raised only
        /// when the add succeeds.
        /// </summary>
        public virtual bool ChangeSystemSetting(SystemSettings key, string value, string description)
        {
            m_systemSettings.TryGetValue(key, out var sysSetting);
            var oldValue = sysSetting.Value;
            m_systemSettings.Remove(key); 

            if (AddSystemSetting(key, value, description))
            {
                this.SystemSettingChanged?.Invoke(key, value, oldValue);
                return true;
            }
            return false;
        }
        public virtual bool TryGetSystemSetting(SystemSettings key, out string value)
        {
            // Returns only the value part of the setting. A registered setting whose value is null
            // still returns true.
            value = null;
            if (this.TryGetSystemSetting(key, out SystemSetting systemSetting))
            {
                value = systemSetting.Value;
                return true;
            }

            return false; 
        }

        public virtual bool         TryGetSystemSetting(SystemSettings key, out SystemSetting setting)
        {
            lock (systemSettingsLock)
            {
                if (m_systemSettings.TryGetValue(key, out setting))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a new dictionary holding only the values, without descriptions.
        /// </summary>
        public virtual Dictionary<SystemSettings, String> GetAllSystemSettings()
        {
            var result = new Dictionary<SystemSettings, string>();
            var keys = m_systemSettings.Keys;
            foreach (var key in keys)
            {
                result.Add(key, m_systemSettings[key].Value);
            }
            return result;
        }

        /// <summary>
        /// Finds the setting by comparing the integer form of each key in turn. On a miss, the
        /// output is a default setting with null fields.
        /// </summary>
        public virtual bool         TryGetSystemSetting(Int32 key, out SystemSetting setting)
        {
            setting = new SystemSetting();
            lock (systemSettingsLock)
            {
                foreach (var sysSet in m_systemSettings)
                {
                    if ((Int32)sysSet.Key == key)
                    {
                        setting = sysSet.Value;
                        return true;
                    }
                }
            }
            return false;
        }

        public virtual bool         UpdateSystemSettingInDatabase(SystemSettings key, String value)
        {
            // Stops at the first step that fails: the factory must exist and the database save
            // must succeed before the in-memory setting is changed. When either fails, memory
            // stays unchanged and no event is raised.
            return (CYVIVEXDataFactory() != null)
                  && CYVIVEXDataFactory().SaveSystemSetting((Int32)key, value)
                  && ChangeSystemSetting(key, value, null);
        }

        public virtual bool         TryRefreshSystemSetting(SystemSettings key, out SystemSetting setting)
        {
            String value = null;
            // Returns false when there is no factory, when the database load fails, or when the
            // key was never registered in memory.
            if (CYVIVEXDataFactory()?.LoadSystemSetting((Int32)key, out value) ?? false)
            {
                lock (systemSettingsLock)
                {
                    if (m_systemSettings.TryGetValue(key, out setting))
                    {
                        // The returned setting carries the loaded value together with the
                        // registered description.
                        setting.Value = value;
                        return true;
                    }
                }
            }

            // On failure a default setting is returned, so its Value is null.
            setting = new SystemSetting();
            return false;
        }

        public virtual bool         TryRefreshSystemSetting(SystemSettings key, out string setting)
        {
            SystemSetting systemSettingObject;
            if (this.TryRefreshSystemSetting(key, out systemSettingObject))
            {
                setting = systemSettingObject.Value;
                return true;
            }
            setting = null;
            return false;
        }

        #endregion

        #region File System Handling

        public virtual ITransactionManager CreateTransactionManager()
        {
            // A new transaction manager is created on every call, bound to this environment.
            return new DefaultTransactionManager(this);
        }

        public virtual IFileSystem FileSystem
        {
            get
            {
                // Built once and cached. A supplied factory takes precedence; without one, the
                // file system is built from the data factory's FilePath and the provider's
                // DatabaseName. With neither, null is returned, and building is tried again on the
                // next read.
                if (m_fileSystem == null)
                {
                    if (m_fileSystemFactory == null)
                    {
                        if ((this.CYVIVEXDataFactory() != null) && (this.CYVIVEXDataFactory().DataProvider != null))
                        {
                            m_fileSystem = new FileSystem(this.CYVIVEXDataFactory().FilePath, this.CYVIVEXDataFactory().DataProvider.DatabaseName);
                        }
                    }
                    else
                    {
                        m_fileSystem = m_fileSystemFactory.FileSystem;
                    }
                }
                return m_fileSystem;
            }

            internal set => m_fileSystem = value;
        }

        public virtual void InitFileSystem(IFileSystemFactory fsf)
        {
            m_fileSystemFactory = fsf;
            // Dropping the cached file system makes the next read of FileSystem build one from the
            // new factory.
            m_fileSystem = null;
        }

        #endregion

        public virtual CYVIVEXClassList<BaseClass> UnsavedObjects()
        {
            if (CYVIVEXDataFactory() != null)
                return CYVIVEXDataFactory().UnsavedItemsInPool();
            // Without a factory, an empty list is returned instead of null.
            return new CYVIVEXClassList<BaseClass>();
        }

        /// <summary>
        /// Builds a forest from the unsaved objects: each unsaved child is attached under its
        /// unsaved parent and marked processed, and the unprocessed ones become roots. For example,
        /// unsaved A with unsaved child B gives [A] with B below it. A saved parent breaks the
        /// chain, so its unsaved children become roots.
        /// </summary>
        public virtual List<HierarchyTreeItem> UnsavedObjectsHierarchy(bool useAllChilds)
        {
            var dictItems = new Dictionary<Guid, HierarchyTreeItem>();
            //Erstmal alle Items in eine Dictionary legen 
            foreach (var item in this.UnsavedObjects())
            {
                var hti = new HierarchyTreeItem();
                hti.ItemObject = item;
                dictItems.Add(item.UID, hti);
            }
            //Dann Baum bauen items mit parents werden den parents zugeordnet 
            foreach (var kv in dictItems)
            {
                CYVIVEXClassList<BaseClass> childs = null;
                if (useAllChilds)
                    childs = kv.Value.ItemObject.AllChilds();
                else
                    childs = kv.Value.ItemObject.PrimaryChilds();

                if (childs != null)
                {
                    foreach (var child in childs)
                    {
                        HierarchyTreeItem childItem = null;
                        if (dictItems.TryGetValue(child.UID, out childItem))
                        {
                            childItem.Processed = true;
                            kv.Value.AddChildItem(childItem);
                        }
                    }
                }
            }

            //Top Level Items zurückgeben 
            var topItems = new List<HierarchyTreeItem>();
            foreach (var kv in dictItems)
            {
                if (!kv.Value.Processed)
                    topItems.Add(kv.Value);
            }
            return topItems;
        }

        public virtual bool BulkSave(CYVIVEXClassList<BaseClass> objectsToSave)
        {
            try
            {
                ITransactionManager transactionManager = this.CreateTransactionManager();
                // Nothing is executed when no object could be registered, and false is returned.
                // Exceptions are logged with code 22 and also return false.
                if (transactionManager != null && transactionManager.RegisterForUpdate(objectsToSave).Count() > 0)
                {
                    return transactionManager.ExecuteUpdate();
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(22, null, ex);
            }
            return false;
        }


        #region Session Handling

        /// <summary>
        /// Gets the current instance <see cref="CYVIVEXSession"/> opened within the environment
        /// </summary>
        /// <returns></returns>
        public virtual CYVIVEXSession CurrentSession()
        {
            return m_currentSession;
        }

        /// <summary>
        ///     Initialize the session for the kernel client.
        ///     Attempts to register the LAS client and receives a LoginContext.
        ///     If the registration is successful, the LoginContext is transformed into CYVIVEXSession.
        ///     If the client has no credentials, the system tries to determine them and
        ///     uses the station name from the PreEnvironment.
        /// </summary>
        protected virtual void InitializeCurrentSession(bool ignoreSessionFail = false, string loginName = null, string domainName = null, string satelliteName = null, Tenant tenant = null)
        {
            // Any previous session is terminated first. A missing login, domain or satellite name
            // falls back to the operating system user name, user domain and machine name.
            if (m_currentSession != null)
            {
                m_currentSession.Terminate();
            }
            // If there is no session (e.g. USAM Service not started) a session should be created to manage the login locally
            m_currentSession = this.CreateNewSession(
                string.IsNullOrEmpty(loginName) ? Environment.UserName : loginName,
                string.IsNullOrEmpty(domainName) ? Environment.UserDomainName : domainName,
                string.IsNullOrEmpty(satelliteName) ? Environment.MachineName : satelliteName,
                ignoreSessionFail,
                tenant);

            // To ensure that nobody can archive the active session, save it
            if (m_currentSession != null)
            {
                m_currentSession.Save();
            }
        }

        /// <summary>
        ///  Provides access to the manager managing locally the sessions in case of single user or LAS/GAS not available.
        /// </summary>
        protected virtual CYVIVEXSessionManager LocalSessionManger
        {
            get
            {
                // Created on first use for local session handling, with false as the second
                // argument. Terminate discards it.
                if (m_sessionMng == null)
                {
                    m_sessionMng = new CYVIVEXSessionManager(this, false);
                }
                return m_sessionMng;
            }
        }

        /// <summary>
        ///     Gets the usam service invoker instance which is able to invoke the service.
        /// </summary>
        protected virtual USAMInvoker USAMInvoker
        {
            get
            {
                // Created lazily from the configured URL. It stays null as long as no session
                // management is configured.
                if (this.m_usamInvoker == null && this.ConfiguredSessionManagement != null)
                {
                    this.m_usamInvoker = new USAMInvoker(this.ConfiguredSessionManagement.Url);
                }
                return this.m_usamInvoker;
            }
        }

        public virtual USAMInvoker GetUSAMInvoker()
        {
            // Returns the field without creating it, so this is null until the protected
            // USAMInvoker property has been read once.
            return m_usamInvoker;
        }

        /// <summary>
        /// Gets the Session management type configured within the environment
        /// </summary>
        /// <returns></returns>
        public virtual SessionManagementType GetSessionManagementType()
        {
            // Without a configuration object this reports SingleLocal_Management. It does not fall
            // back to the system setting the way the SessionManagementType property does.
            if (this.ConfiguredSessionManagement != null)
                return this.ConfiguredSessionManagement.SessionType;
            return SessionManagementType.SingleLocal_Management;
        }

        /// <summary>
        ///     Creates a new session instance for a given combination of login user, machine and domain.
        /// </summary>
        public virtual CYVIVEXSession CreateNewSession(string loginName, string domainName, string satelliteID, bool ignoreSessionFail = false, Tenant tenant = null)
        {
            // Session which will returned in case of successful session creation
            CYVIVEXSession session = null;
            bool localFallback = false;

            // Check if there is a session management configured to manage by LAS or so ...
            if (this.GetSessionManagementType() == SessionManagementType.LAS_Management)
            {
                try
                {
                    // Call USAM service to register a new session.
                    var usamSession = this.USAMInvoker.RegisterSession(
                        satelliteID,
                        loginName,
                        domainName,
                        tenant?.UID.ToString(),
                        GetClientInformation());

                    if (usamSession != null)
                    {
                        var metaClass = CYVIVEXSession.SystemMetaClass(this);

                        if (metaClass != null && this.CYVIVEXDataFactory() != null)
                        {
                            BaseClass sessionObject = this.CYVIVEXDataFactory().GetBaseObject(metaClass, usamSession.UID);
                            if (sessionObject != null && sessionObject is CYVIVEXSession)
                            {
                                session = (CYVIVEXSession)sessionObject;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(23, this, ex);
                }
            }

            // In case of SAM session creation is not done until now
            // Local (fallback) session creation if not enforced LAS
            if (session == null)
            {
                // Session creation wasn't successful - determine the concrete reason
                if (this.GetSessionManagementType() != SessionManagementType.SingleLocal_Management)
                {
                    // Session management type enforces LAS/GAS but for some reasons local session has to be created
                    localFallback = true;
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20606, this, "No session received via LAS or GAS.");
                    // Prohibit silent (no exception thrown) USAM session creation failures
                    if (!ignoreSessionFail)
                        return null;
                }

                // Create session information as local fallback
                var details = new LoginDetails();
                details.SatelliteName = satelliteID;
                details.LoginName = loginName;
                details.DomainName = domainName;
                details.Tenant = tenant;
                details.ClientInformation = GetClientInformation();
                // The local session manager creates a session from the login details. The result
                // is used only when it is a CYVIVEXSession.
                var sessionInformation = this.LocalSessionManger.CreateSession(details);
                if (sessionInformation != null && sessionInformation.Session != null && sessionInformation.Session is CYVIVEXSession)
                {
                    session = (CYVIVEXSession)sessionInformation.Session;
                }
            }

            // If creation was successful also start the session validy watching
            if ((this.GetSessionManagementType() != SessionManagementType.SingleLocal_Management) && (session != null) && session.ValidityWatchingSupported)
            {
                // A fallback session only gets here when ignoreSessionFail is true, so this
                // condition reduces to "not a fallback". Only sessions registered through the
                // service are watched and have their events forwarded.
                if (!localFallback || !ignoreSessionFail)
                {
                    session.SessionTerminated += newSession_SessionTerminated;
                    session.ConnectionToUSAMLost += newSession_ConnectionToUSAMLost;
                    session.StartWatchingValidity(this.USAMInvoker);
                }
            }

            return session;
        }

        private void newSession_ConnectionToUSAMLost(IUBIKSession sender)
        {
            ConnectionToUSAMLost?.Invoke(sender);
        }

        protected void newSession_SessionTerminated(IUBIKSession sender)
        {
            ActiveSessionTerminated?.Invoke(sender);
        }

        protected virtual IClientInformation GetClientInformation()
        {
            var result = new CYVIVEX.Service.DTO.V220.ClientInformation();
            if (this.DataFactory != null && this.DataFactory.DataProvider != null)
            {
                result.ClientName = this.DataFactory.DataProvider.ClientName;
            }
            result.KernelVersion = KernelVersion.ToString();
            if (this.CustomizingManager != null && this.CustomizingManager.CurrentCustomizingVersion != null)
            {
                result.CustomizingVersion = this.CustomizingManager.CurrentCustomizingVersion.ToString();
            }
            else
            {
                result.CustomizingVersion = "???";
            }
            return result;
        }

        protected virtual SessionManagementType ConfiguredSessionManagementType
        {
            get
            {
                // The setting must parse as an integer that is a defined enum value. For example,
                // "abc" or an undefined number falls back to SingleLocal_Management.
                if (this.TryGetSystemSetting(SystemSettings.SessionManagementType, out string setting))
                {
                    int setValue;
                    if (int.TryParse(setting, out setValue))
                    {
                        if (Enum.IsDefined(typeof(SessionManagementType), setValue))
                            return (SessionManagementType)setValue;
                    }
                }
                return SessionManagementType.SingleLocal_Management;
            }
        }

        protected virtual string ConfiguredSesssionServiceUrl
        {
            get
            {
                // Returns the setting's value, or null when the setting is not registered.
                if (this.TryGetSystemSetting(SystemSettings.SesssionServiceUrl, out string setting))
                    return setting;
                else
                    return null;
            }
        }

        #endregion

        public virtual String       VersionNumber
        {
            get
            {
                // Reports "?" when there is no customizing manager or no current customizing
                // object.
                if (this.CustomizingManager != null)
                {
                    var customizing = this.CustomizingManager.CurrentCustomizing;
                    if (customizing != null)
                        return AbstractCustomizingManager.VersionToString(AbstractCustomizingManager.CustomizingToVersion(customizing));
                }
                return "?";
            }
        }

        /// <summary>
        /// Determine the actual database version
        /// </summary>
        public virtual Version      DataBaseVersion
        {
            get
            {
                // The factory is asked on every read, using the kernel module ID. Without a
                // factory the result is 0.0.0.0.
                if (this.CYVIVEXDataFactory() != null)
                    return this.CYVIVEXDataFactory().GetDatabaseVersion(CYVIVEX_KERNEL_MODULE_ID);

                return new Version(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Checks if the given version is within the required major version (first part of version format <major>.<minor>.<revision>.<release>)
        /// </summary>
        /// <param name="version">The version to check.</param>
        /// <returns></returns>
        public virtual bool CheckMinimumVersionRequirement(Version version)
        {
            // catch 0.0.0.0 if someone enter query language system version
            if (version <= new Version(4, 0, 0, 0))
                return true;

            return this.DataBaseVersion >= version;
        }

        /// <summary>
        /// Get the proxy manager instance
        /// </summary>
        /// <returns></returns>
        public virtual ProxyManager GetProxyManager()
        {
            // Created on first use. Terminate shuts it down and clears it, so a later call creates
            // a new one.
            if (m_proxyManager == null)
                m_proxyManager = new ProxyManager(this);

            return m_proxyManager;
        }

        /// <summary>
        /// Gets the push data manager instance, creating it with the given cache size if necessary.
        /// </summary>
        /// <param name="cacheSize"></param>
        /// <returns></returns>
        internal virtual PushDataManager GetPushDataManager(int cacheSize = 0)
        {
            // The cache size only matters when the manager is first created; later calls ignore
            // the argument.
            if (m_pushDataManager == null)
                m_pushDataManager = new PushDataManager(cacheSize);
            return m_pushDataManager;
        }

        /// <summary>
        ///     Gets the injection manager instance which handles plugin loading.
        /// </summary>
        /// <returns></returns>
        public virtual ICyvivexInjectionManager GetInjectionManager()
        {
            if (m_injectionManager == null)
            {
                // Created through the overridable GetInjectionManagerInstance. Terminate shuts it
                // down and sets it to null.
                m_injectionManager = GetInjectionManagerInstance();
            }
            return m_injectionManager;
        }

        protected virtual ICyvivexInjectionManager GetInjectionManagerInstance()
        {
            return new CyvivexInjectionManager(this);
        }

        public virtual List<ICyvivexModule> InjectedModules()
        {
            var result = new List<ICyvivexModule>();
            if (this.GetInjectionManager() != null)
            {
                // Modules that report themselves as not initialized are initialized with this
                // environment. Ones that are already initialized are returned as they are.
                var modules = this.GetInjectionManager().Plugins<ICyvivexModule>(TargetApplication.default_StateObject);
                if (modules != null)
                    foreach (var module in modules)
                    {
                        if (!module.Initialized())
                            module.Initialize(this);
                        result.Add(module);
                    }
            }
            return result;
        }

        public virtual CYVIVEXClassList<MetaClass> InjectedClassifications
        {
            get
            {
                // An empty list is created on the first read, so this property never returns null.
                if (m_injectedClassifications == null)
                    m_injectedClassifications = new CYVIVEXClassList<MetaClass>();

                return m_injectedClassifications;
            }
        }

        public virtual CYVIVEXClassList<SelectiveList> InjectedSelectiveLists
        {
            get
            {
                if (m_injectedSelectiveLists == null)
                    m_injectedSelectiveLists = new CYVIVEXClassList<SelectiveList>();

                return m_injectedSelectiveLists;
            }
        }

        public virtual CYVIVEXClassList<MetaProperty> InjectedMetaProperties
        {
            get
            {
                if (m_injectedMetaProperties == null)
                    m_injectedMetaProperties = new CYVIVEXClassList<MetaProperty>();

                return m_injectedMetaProperties;
            }
        }

        public virtual CYVIVEXClassList<MetaClass> InjectedMetaClasses
        {
            get
            {
                if (m_injectedMetaClasses == null)
                    m_injectedMetaClasses = new CYVIVEXClassList<MetaClass>();

                return m_injectedMetaClasses;
            }
        }
        /// <summary>
        /// Manages events within the cyvivex environment.
        /// </summary>
        private CyvivexEventManager    m_eventManager;

        /// <summary>
        /// Gets the event manager instance of CYVIVEX.
        /// </summary>
        /// <returns>a event manager of <see cref="CyvivexEventManager"/></returns>
        public virtual CyvivexEventManager GetEventManager()
        {
            // Created on first use. This field is not reset by Terminate.
            if (m_eventManager == null)
            {
                m_eventManager = new CyvivexEventManager();
            }
            return m_eventManager;
        }

        /// <summary>
        /// Override point for the change log manager. GetChangeLogManager calls it once and caches
        /// the result until Terminate sets the field to null.
        /// </summary>
        protected virtual IChangeLogManager CreateChangeLogManagerInstance()
        {
            return new ChangeLogManager(this);
        }

        public virtual IChangeLogManager GetChangeLogManager()
        {
            if (m_changeLogManager == null)
            {
                m_changeLogManager = CreateChangeLogManagerInstance();
            }
            return m_changeLogManager;
        }

        /// <summary>
        /// Override point for the checkout manager. GetCheckOutManager caches the result, and
        /// Terminate shuts it down and clears it.
        /// </summary>
        protected virtual ICheckOutManager CreateCheckOutManagerInstance()
        {
            return new CheckOutManager(this, 60000);
        }

        public virtual ICheckOutManager GetCheckOutManager()
        {
            if (m_checkOutManager == null)
            {
                m_checkOutManager = CreateCheckOutManagerInstance();
            }
            return m_checkOutManager;
        }

        /// <summary>
        /// Override point for the document manager. GetDocumentManager caches the result until
        /// Terminate drops the reference.
        /// </summary>
        protected virtual DocumentManager CreateDocumentManagerInstance()
        {
            return new DocumentManager(this);
        }

        /// <summary>
        /// Gets an instance for managing documents.
        /// </summary>
        /// <returns>an instance of <see cref="DocumentManager"/></returns>
        public virtual DocumentManager GetDocumentManager()
        {
            if (m_documentManager == null)
            {
                m_documentManager = CreateDocumentManagerInstance();
            }
            return m_documentManager;
        } 

        public void                 CheckIfIdIsUnique(Guid? id)
        {
        }

        public void                 RemoveUniqueId(Guid? id)
        {
        }

        public void                 CheckIfProxyPropertyIdsAreUnique(params Guid?[] ids)
        {
        }

        /// <summary>
        /// Internal method which resets the internal cache for property ids.
        /// </summary>
        public void                 ResetPropertyIDCache()
        {
            // The set is replaced with a new one under m_idLock instead of being cleared.
            lock (m_idLock)
            {
                m_ids = new HashSet<Guid>();
            }
        }

        /// <summary>
        /// A value type: reading from the settings dictionary yields a copy. Changing Value on that
        /// copy does not change the stored entry.
        /// </summary>
        public struct SystemSetting
        {
            public SystemSetting(string settingValue, string settingDescription)
            {
                Value = settingValue;
                Description = settingDescription;
            }

            public string       Value;
            public string       Description;
        }

        #region Konstanten

        /// <summary>
        ///     UID of the CYVIVEX kernel module inside the database
        /// </summary>
        public static Guid CYVIVEX_KERNEL_MODULE_ID = Guid.Parse("0674427f-8fe9-41d6-ab1a-3c19cbd14fb5");

        /// <summary>
        /// Holds the session management type and the service URL. Init or BeginInit creates it, the
        /// USAMInvoker property reads its Url, and Terminate sets the reference to null.
        /// </summary>
        protected class SessionManagement
        {
            public SessionManagement()
            {
            }
            public SessionManagementType SessionType { get; set; }
            public string Url { get; set; }
        }

        /// <summary>
        /// Only sysName is read by the lookups. Signature membership is tracked separately in
        /// m_signatureNames.
        /// </summary>
        private struct SystemString
        {
            public string       sysName;
            public bool         isSignature;

            public SystemString(string name, bool signature)
            {
                this.sysName = name;
                this.isSignature = signature;
            }
        }

        #endregion     
    }
}
