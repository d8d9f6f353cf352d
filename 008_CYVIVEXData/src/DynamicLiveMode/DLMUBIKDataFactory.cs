/*
 * Implements the dynamic-live-mode data factory. It resolves meta classes, system objects, content
 * objects, relations, languages, selective lists and settings by combining an in-memory object
 * pool with DAOs taken from the DynamicLiveModeProvider instance for the current environment. Most
 * database access follows one pattern: a fresh activity GUID obtains a connection from
 * DataProvider, and the same GUID releases it in a finally block. Assigning a non-null Environment
 * initializes the provider. TryInitializeSystemDefinitions then checks stored module versions,
 * picks target versions (through the UI context when present) and initializes the kernel before
 * injected modules. Lookups by id consult the pool first and read records on a miss or for
 * updatable object patches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.DynamicLiveMode
{
	public class DLMUBIKDataFactory : DLMDataFactory, IUBIKDataFactory
	{
        /// <summary>
        /// Created lazily by PreLoadDataForNewInstances and set back to null by Terminate, so the
        /// first preload after termination builds a new manager.
        /// </summary>
        private IDataPreloadManager m_preloadManager;
        /// <summary>
        /// Per-module cache filled by GetDatabaseVersion. A null result is cached too, so a module
        /// with no stored row is not queried again until SetDatabaseVersion removes its entry.
        /// </summary>
        private Dictionary<Guid, Version> m_moduleVersions = new Dictionary<Guid, Version>();

		/// <summary>
		/// The parameterless constructor passes true, so database adaption is skipped unless the
		/// other constructor is called with false.
		/// </summary>
		public DLMUBIKDataFactory() : this(true) {
		}
		
		public DLMUBIKDataFactory(bool skipDatabaseAdaption) : base(skipDatabaseAdaption) {
		}
	    
	    #region Properties, Fields
		
        /// <summary>
        /// Maps each meta class to its resolved runtime type. GetSystemType fills it;
        /// OnEnvironmentInitialized and Terminate empty it.
        /// </summary>
        private Dictionary<MetaClass, Type> m_typeCache = new Dictionary<MetaClass, Type>();
        /// <summary>
        /// Lock object that GetSystemType and OnEnvironmentInitialized hold around every access to
        /// m_typeCache.
        /// </summary>
        private object m_typeCacheLock = new object();
		
        /// <summary>
        /// Overriding this changes the initializer used both by
        /// PrepareSystemDefinitionInitialization and by the per-module
        /// TryInitializeSystemDefinitions.
        /// </summary>
        protected virtual Initialize.DLMSystemObjectsInitializer CreateSystemObjectsInitializerInstance() {
			return new Initialize.DLMSystemObjectsInitializer(this);
		}
        /// <summary>
        /// Each read calls the factory method again and returns a new initializer.
        /// PrepareInitialization and each module's TryInitialize therefore run on separate
        /// instances.
        /// </summary>
        protected Initialize.DLMSystemObjectsInitializer SystemObjectsInitializer {
            get { return CreateSystemObjectsInitializerInstance(); }
        }

        /// <summary>
        /// Called from PreLoadDataForNewInstances only while m_preloadManager is null, so one
        /// manager is reused until Terminate clears it.
        /// </summary>
        protected IDataPreloadManager CreateDataPreloadManagerInstance() {
            return new DataPreloadManager_V250(this);
        }

        #endregion
        
        #region DataFactory
		
		public override CYVIVEXEnvironment Environment {
			get {
				return base.Environment;
			}
			// The base value is assigned before Initialize runs because Initialize reads
			// Environment back. Assigning null, as Terminate does, only clears the base value and
			// skips initialization.
			set {
				base.Environment = value;
                
                if (value != null) {
                    this.Initialize();
                }
			}
		}
		
		/// <summary>
		/// Copies the environment's validity period to the pool, then initializes the provider
		/// instance bound to this environment. In this file only the Environment setter calls it.
		/// </summary>
		protected virtual void Initialize() {
            this.PoolValidityPeriode = this.Environment.ValidityPeriode;
		    
		    DynamicLiveModeProvider.GetInstance(this.Environment).Initialize();
		}

        /// <summary>
        /// Empties the type cache under its lock so later GetSystemType calls resolve every type
        /// again, then initializes the provider's change notification poller.
        /// </summary>
        public void OnEnvironmentInitialized() {
            lock(m_typeCacheLock) {
                m_typeCache.Clear();
            }

            DynamicLiveModeProvider.GetInstance(this.Environment).ChangeNotificationPoller.Initialize();
        }
		
		/// <summary>
		/// Returns the stored version of a module and caches it, including a null for a module with
		/// no row. Only the first call per module reaches the database. CheckForIncompatibilities
		/// relies on this method to fill each ModuleInfo.Version.
		/// </summary>
		public Version GetDatabaseVersion(Guid moduleId, SqlConnection conn = null) {
		    Version version;
		    
		    if(m_moduleVersions.ContainsKey(moduleId)) {
		        version = m_moduleVersions[moduleId];
		    } else {
		        // When the caller passes no connection, a private activity GUID obtains one and
		        // the same GUID releases it afterwards. A supplied connection is used but left for
		        // the caller to release.
		        var localConn = conn == null;
		        Guid activity = localConn ? Guid.NewGuid() : default(Guid);
                if (localConn) {
                    conn = DataProvider.GetConnection(activity);
                }
		        
		        var moduleVersionTuple = DynamicLiveModeProvider.GetInstance(this.Environment).ModuleVersionDAO.GetModuleVersion(moduleId, conn);
		        if(localConn) {
                    DataProvider.ReleaseConnection(activity);
                }

		        version = moduleVersionTuple == null ? null : moduleVersionTuple.Version;
		        // Add cannot collide here because ContainsKey was false on entry to this branch.
		        m_moduleVersions.Add(moduleId, version);
		    }
		    
		    return version;
		}
		
		/// <summary>
		/// Shortcut for the kernel module's version. It always opens its own connection unless the
		/// cached value is already present.
		/// </summary>
		public Version GetDatabaseVersion() {
		    return GetDatabaseVersion(CYVIVEXEnvironment.CYVIVEX_KERNEL_MODULE_ID);
		}

		/// <summary>
		/// Drops the cached entry first, so the next GetDatabaseVersion rereads the stored value.
		/// It then inserts a row for a module that has none, or updates the existing row.
		/// </summary>
		public void SetDatabaseVersion(Guid moduleId, Version version, SqlConnection conn = null) {
		    if(m_moduleVersions.ContainsKey(moduleId)) {
		        m_moduleVersions.Remove(moduleId);
		    }

            // The same own-connection rule as GetDatabaseVersion applies: only a connection
            // acquired here is released here.
            var localConn = conn == null;
		    Guid activity = localConn ? Guid.NewGuid() : default(Guid);
		    if(localConn) {
                conn = DataProvider.GetConnection(activity);
            }

		    var moduleVersionTuple = DynamicLiveModeProvider.GetInstance(this.Environment).ModuleVersionDAO.GetModuleVersion(moduleId, conn);
		    if(moduleVersionTuple == null) {
		        moduleVersionTuple = new DAO.DTO.ModuleVersionTuple() { ModuleID = moduleId, Version = version };
		        DynamicLiveModeProvider.GetInstance(this.Environment).ModuleVersionDAO.InsertModuleVersion(moduleVersionTuple, conn);
		    } else {
		        moduleVersionTuple.Version = version;
		        DynamicLiveModeProvider.GetInstance(this.Environment).ModuleVersionDAO.UpdateModuleVersion(moduleVersionTuple, conn);
		    }

		    if(localConn) {
                DataProvider.ReleaseConnection(activity);
		    }
		}
		
		/// <summary>
		/// Reads the module's stored version directly from the database on every call, bypassing
		/// m_moduleVersions. It then asks that version's system definitions for the runtime type
		/// name of the meta class. A null module yields null.
		/// </summary>
		public string GetSystemRuntimeTypeName(MetaClass metaClass, Injection.ICyvivexModule module) {
		    if(module != null) {
                Guid activity = Guid.NewGuid();
                SqlConnection conn = DataProvider.GetConnection(activity);
                var moduleVersion = DynamicLiveModeProvider.GetInstance(this.Environment).ModuleVersionDAO.GetModuleVersion(module.SystemDefinitionsProvider.ModuleID, conn);
                DataProvider.ReleaseConnection(activity);

                // A module with no stored row passes a null version to GetSystemDefinitions. The
                // null-conditional chain turns a null provider, definitions object or name into a
                // null result.
                Version dbVersion = moduleVersion == null ? null : moduleVersion.Version;
                
		        return module?.SystemDefinitionsProvider?.GetSystemDefinitions(dbVersion)?.SystemRuntypeName(metaClass);
		    }
		    return null;
		}
		
        public ISystemDefinitionProvider CYVIVEXSystemDefinitionProvider {
            get { return DLMSystemDefinitionProvider.Instance; }
        }
		
		/// <summary>
		/// Builds one entry per module keyed by ModuleID: first the kernel, named "Kernel", then
		/// every injected module, named by its runtime type name. TryInitializeSystemDefinitions
		/// passes this dictionary to the version check, the target selection and the initialization
		/// loop.
		/// </summary>
		protected Dictionary<Guid, SystemDefinitions.ModuleInitializationParameters> PrepareModuleInitializationParameters() {
		    var moduleInitializationParameters = new Dictionary<Guid, SystemDefinitions.ModuleInitializationParameters>();

		    var kernelSystemDefinitionsProvider = this.CYVIVEXSystemDefinitionProvider;
            moduleInitializationParameters.Add(kernelSystemDefinitionsProvider.ModuleID, new SystemDefinitions.ModuleInitializationParameters() {
                                                                                                SystemDefinitionsProvider = kernelSystemDefinitionsProvider,
                                                                                                ModuleInfo = new CYVIVEX.UI.VersionUpgrade.ModuleInfo() {
                                                                                                                       ID = kernelSystemDefinitionsProvider.ModuleID,
                                                                                                                       Name = "Kernel"
                                                                                                                   }
                                                                                            });

            // When InjectedModules returns null, only the kernel entry exists. Dictionary.Add
            // throws if an injected module reports a ModuleID that is already present, the
            // kernel's included.
            this.Environment.InjectedModules()?.ForEach(module => {
                var systemDefinitionsProvider = module.SystemDefinitionsProvider;
                moduleInitializationParameters.Add(systemDefinitionsProvider.ModuleID, new SystemDefinitions.ModuleInitializationParameters() {
                                                                                          ModuleInfo = new UI.VersionUpgrade.ModuleInfo() {
		                                                                                       ID = systemDefinitionsProvider.ModuleID,
		                                                                                       Name = module.GetType().Name
		                                                                                   },
		                                                                                   SystemDefinitionsProvider = systemDefinitionsProvider
		                                                                               });
            });
            
		    return moduleInitializationParameters;
		}
		
		/// <summary>
		/// For every module, loads the stored version, records it on ModuleInfo and collects
		/// modules whose provider does not support that version, paired with the highest version
		/// the provider supports. Any collected entry aborts initialization with an exception.
		/// </summary>
		protected async Task CheckForIncompatibilities(EnvironmentParamter param, Dictionary<Guid, SystemDefinitions.ModuleInitializationParameters> moduleInitializationParameters, SqlConnection conn) {
		    var incompatibilities = new Dictionary<UI.VersionUpgrade.ModuleInfo, Version>();

		    foreach(var mip in moduleInitializationParameters.Values) {
                var moduleInfo = mip.ModuleInfo;
                var moduleID = moduleInfo.ID;
                var databaseVersion = this.GetDatabaseVersion(moduleID, conn);
                // ChooseTargetVersions later reads this value as the current database version, so
                // this method has to run first.
                moduleInfo.Version = databaseVersion;

                var systemDefinitionsProvider = mip.SystemDefinitionsProvider;
                
		        // A module with no stored version is never treated as incompatible; it is handled
		        // in ChooseTargetVersions instead.
		        if(databaseVersion != null && !systemDefinitionsProvider.SupportsVersion(databaseVersion)) {
		            incompatibilities.Add(moduleInfo, systemDefinitionsProvider.GetHighestSupportedVersion());
		        }
		    }
		    
		    if(incompatibilities.Count > 0) {
		        var uiContext = param.UIContext;
		        if(uiContext != null) {
		            await uiContext.PromptVersionIncompatibility(new UI.VersionUpgrade.ModuleVersionIncompatibilities() { IncompatibleVersionPerModule = incompatibilities });
		        }

		        // Thrown whether or not a UI context exists. TryInitializeSystemDefinitions
		        // catches it, logs it under 5111 and returns false.
		        throw new Exception("Some modules are incompatible to the database, likely too old.");
		    }
		}
		
		/// <summary>
		/// Sets AdaptDB and TargetDefinitions on every module entry. With a UI context, it offers
		/// each upgradable module the supported versions at or above its current one and collects
		/// the user's decisions. Modules without a decision keep their current database version.
		/// </summary>
		protected async Task ChooseTargetVersions(EnvironmentParamter param, Dictionary<Guid, SystemDefinitions.ModuleInitializationParameters> moduleInitializationParameters) {
		    UI.VersionUpgrade.ModuleUpgradeDecisions decisions = null;

		    var uiContext = param.UIContext;
		    if(uiContext != null) {
		        var availableVersionsPerModule = new Dictionary<UI.VersionUpgrade.ModuleInfo, List<Version>>();
		        foreach(var mip in moduleInitializationParameters.Values) {
                    var systemDefinitionsProvider = mip.SystemDefinitionsProvider;
                    var databaseVersion = mip.ModuleInfo.Version;
                    
                    var moduleSupportedVersions = systemDefinitionsProvider.GetSupportedVersions();
                    // Only modules without a stored version, or whose provider supports a higher
                    // one, are offered. Example: stored version 2.1 and supported versions 2.0,
                    // 2.1 and 2.2 give the offer [2.1, 2.2]. A null stored version offers every
                    // supported version.
                    if(databaseVersion == null || systemDefinitionsProvider.SupportsHigherVersion(databaseVersion)) {
                        var moduleVersions = new List<Version>();
                        moduleSupportedVersions.ForEach(v => {
                                                            if(databaseVersion == null || v >= databaseVersion) {
                                                                moduleVersions.Add(v);
                                                            }
                                                        });
                        availableVersionsPerModule.Add(mip.ModuleInfo, moduleVersions);
		            }
		        }

		        // No prompt appears when no module has anything to offer; decisions then stays
		        // null and every module keeps its stored version.
		        if(availableVersionsPerModule.Count > 0) {
		            decisions = await uiContext.PromptForDatabaseUpgrade(new UI.VersionUpgrade.ModuleUpgradeOptions() { AvailableVersionsPerModule = availableVersionsPerModule });
		        }
		    }
		    
		    foreach(var mip in moduleInitializationParameters.Values) {
		        Version targetVersion = null;
                var moduleId = mip.ModuleInfo.ID;
		        
		        if(decisions?.DesignatedVersionsPerModule != null && decisions.DesignatedVersionsPerModule.ContainsKey(moduleId)) {
		            targetVersion = decisions.DesignatedVersionsPerModule[moduleId];
		            // System.Version overloads != to compare by value, so choosing the stored
		            // version again leaves AdaptDB false.
		            mip.AdaptDB = targetVersion != mip.ModuleInfo.Version;
		        } else {
		            targetVersion = mip.ModuleInfo.Version;
		            mip.AdaptDB = false;
		        }
		        
		        // A module with no stored version and no decision has a null target and throws
		        // here. This includes every new module when there is no UI context.
		        if(targetVersion != null && mip.SystemDefinitionsProvider.SupportsVersion(targetVersion)) {
		            mip.TargetDefinitions = mip.SystemDefinitionsProvider.GetSystemDefinitions(targetVersion);
		        } else {
		            throw new Exception("No target version found for module " + mip.ModuleInfo.Name);
		        }
		    }
		}
		
		/// <summary>
		/// This is a separate entry point that TryInitializeSystemDefinitions does not call.
		/// Because SystemObjectsInitializer returns a new instance per read, any state it sets must
		/// live outside the initializer.
		/// </summary>
		public void PrepareSystemDefinitionInitialization() {
		    this.SystemObjectsInitializer.PrepareInitialization();
		}
		
        /// <summary>
        /// Runs the whole startup sequence: build the module entries, check compatibility, choose
        /// target versions, initialize each module in kernel-first order, then load references and
        /// selective lists and enable the system. Any exception along the way is logged under 5111
        /// and reported as false instead of being rethrown.
        /// </summary>
        public async Task<bool> TryInitializeSystemDefinitions(EnvironmentParamter param) {
            var success = false;

		    var moduleInitializationParameters = this.PrepareModuleInitializationParameters();
		    
		    try {
                // A null connection makes each GetDatabaseVersion call open and release its own
                // connection.
                await this.CheckForIncompatibilities(param, moduleInitializationParameters, null);
                await ChooseTargetVersions(param, moduleInitializationParameters);
                
                foreach(var mip in SortByDependencies(moduleInitializationParameters)) {
                    this.TryInitializeSystemDefinitions(mip, out var classifications, out var metaClasses, out var metaProperties, out var selectiveLists, null);

                    // Each module's results are appended in sort order, so kernel objects come
                    // before module objects in the environment's injected lists.
                    this.Environment.InjectedMetaClasses.AddRange(metaClasses);
                    this.Environment.InjectedClassifications.AddRange(classifications);
                    this.Environment.InjectedMetaProperties.AddRange(metaProperties);
                    this.Environment.InjectedSelectiveLists.AddRange(selectiveLists);
                }
		    
                this.FinishSystemDefinitionInitialization();
                success = true;
		    } catch(Exception e) {
                CYVIVEXKernel.LogException(5111, this, e);
            }

            return success;
		}

        /// <summary>
        /// Puts the kernel entry at index 0 and keeps the other modules in the dictionary's
        /// enumeration order. No further dependency ordering happens here.
        /// </summary>
        static List<SystemDefinitions.ModuleInitializationParameters> SortByDependencies(Dictionary<Guid, SystemDefinitions.ModuleInitializationParameters> moduleInitializationParameters)
        {
            var sortedList = new List<SystemDefinitions.ModuleInitializationParameters>();

            foreach(var mip in moduleInitializationParameters.Values)
            {
                if (mip.ModuleInfo.ID == DLMSystemDefinitionProvider.Instance.ModuleID)
                {
                    sortedList.Insert(0, mip);  // The Kernel is always the first module
                }
                else
                {
                    sortedList.Add(mip);
                }
            }

            return sortedList;
        }

        /// <summary>
        /// Virtual hook around the initializer. Its four out lists are what the loop in the async
        /// overload appends to the environment.
        /// </summary>
        protected virtual void TryInitializeSystemDefinitions(SystemDefinitions.ModuleInitializationParameters mip, out CYVIVEXClassList<MetaClass> classifications, out CYVIVEXClassList<MetaClass> metaClasses, out CYVIVEXClassList<MetaProperty> metaProperties, out CYVIVEXClassList<SelectiveList> selectiveLists, SqlConnection connection) {
            this.SystemObjectsInitializer.TryInitialize(mip, out classifications, out metaClasses, out metaProperties, out selectiveLists, connection);
        }

		/// <summary>
		/// Loads all references and selective lists into the pool before setting SystemEnabled, so
		/// both are available once the system reports itself enabled.
		/// </summary>
		protected void FinishSystemDefinitionInitialization() {
            this.References();
            this.SelectiveLists();

            this.Environment.SystemEnabled = true;
		}

        #endregion

        #region Termination

		/// <summary>
		/// Deinitializes the provider first, while Environment is still set. It then drops the
		/// preload manager, type cache and pooled items, clears Environment without triggering
		/// Initialize, and finally runs the base termination.
		/// </summary>
		public override void Terminate() {
            DynamicLiveModeProvider.GetInstance(this.Environment)?.Deinitialize();
            
			m_preloadManager = null;
		    m_typeCache.Clear();
		    
            this.ClearPool(false);
			this.Environment = null;
			
			base.Terminate();
		}
		
		#endregion
		
		#region Method Handling

		/// <summary>
		/// Loads values for properties that are not yet initialized, in one DAO select by object
		/// UID and property names. Returns false for null input, a missing meta class, no pending
		/// properties, or any logged exception. The connection is released in every case.
		/// </summary>
		public bool InitializeUnloadedProperties(BaseClass baseObj) {
		    if(baseObj == null) {
		        CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 10015, this);
		        return false;
		    }
		    
		    if(baseObj.MetaClass == null) {
                CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 10016, this);
		        return false;
		    }
		    
            var actualActivity = Guid.NewGuid();
            
            var conn = DataProvider.GetConnection(actualActivity);
            try {
                // Only missing properties are requested, so already-loaded values are not
                // overwritten by this read.
                var notLoadedProperties = baseObj.Properties.NotInitializedProperties();
                if(notLoadedProperties.Count > 0) {
                    var notYetLoadedPropertyNames = notLoadedProperties.Select(p => p.Name);
                    {
                        var psReadings = DynamicLiveModeProvider.GetInstance(this.Environment).GetBaseClassDAO(baseObj.MetaClass.UID).Select(baseObj.UID, notYetLoadedPropertyNames, conn);
                        return InitPropertyValues(notLoadedProperties, psReadings);
                    }
                }
            } catch(Exception e) {
                CYVIVEXKernel.LogException(10029, this, e);
            } finally {
                DataProvider.ReleaseConnection(actualActivity);
            }

            return false;
		}

        /// <summary>
        /// Delegates to AdaptDatabaseIfNecessary with the given meta definitions; ApplyLanguages
        /// uses it after changing the language count.
        /// </summary>
        public bool MaintainDataModel(IEnumerable<BaseClass> metaDefinitions) {
            return this.AdaptDatabaseIfNecessary(metaDefinitions);
        }
		
        /// <summary>
        /// Instantiates the runtime type resolved by GetSystemType through its parameterless
        /// constructor. A null type, an abstract type, a non-BaseClass instance or a constructor
        /// exception all end with a logged warning and a null result.
        /// </summary>
        public override BaseClass CreateInstance(MetaClass metaClass, Guid? uid = null) {
	    	if(metaClass == null) {
	    	    CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 10002, this);
	    	    return null;
	        }
	    	
		    BaseClass baseObject = null;
		    var type = this.GetSystemType(metaClass);
			if(type != null && !type.IsAbstract) {
			    try {
		            var obj = Activator.CreateInstance(type);
		            if(obj != null && obj is BaseClass) {
					    baseObject = (BaseClass)obj;
                    }
                } catch (Exception e) {
                    CYVIVEXKernel.LogException(6003, this, e);
                }
			}
			
            if(baseObject == null) 
            {
                CYVIVEXKernel.LogWarning(System.Reflection.MethodInfo.GetCurrentMethod(), 20019, this, $"mClass={metaClass.Name}, {metaClass.ID}");
            } 
            else
            {
		        // A null or empty uid leaves whatever UID the new object received at construction;
		        // only a non-empty value is assigned.
		        if(uid != null) {
		            var emptyGuid = Guid.Empty;
		            if(!emptyGuid.Equals(uid.Value)) {
		                baseObject.UID = uid.Value;
		            }
		        }
		    }
		    
			return baseObject;
		    
		}

        /// <summary>
        /// Returns the cached type when present. Otherwise it tries the meta class's own runtime
        /// type, then its system runtime type, and caches a non-null result only while an
        /// Environment is set.
        /// </summary>
        public Type GetSystemType(MetaClass metaClass) {
            if(metaClass == null) {
                CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 10002, this);
                return null;
            }
	        
		    Type type = null;
            // The lock is released during resolution, so two threads may resolve the same meta
            // class at once. The first to add wins the cache slot, but each returns the type it
            // resolved.
            lock(m_typeCacheLock) {
                if(this.m_typeCache.TryGetValue(metaClass, out type)) {
			        return type;
                }
            }

			type = metaClass.GetRuntimeType();
			// Null results are never cached, so an unresolvable meta class is resolved again on
			// every call.
			if(type == null) {
				type = metaClass.GetSystemRuntimeType();
			}
			
			if(type != null && this.Environment != null) {
                lock(m_typeCacheLock) {
				    if(!this.m_typeCache.ContainsKey(metaClass)) {
					    this.m_typeCache.Add(metaClass, type);
				    }
                }
			}
			
			return type;
		}

        /// <summary>
        /// Adds the object to the pool so later lookups by UID hit it without a database read; a
        /// null argument only raises the assertion.
        /// </summary>
        public virtual void RegisterNewInstance(BaseClass baseObj) {
			if(baseObj == null) {
			    CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 10003, this);
			    return;
            }
            
            this.AddItemToPool(baseObj);
		}

        /// <summary>
        /// The object is disposed before it is removed from the pool; force is passed through to
        /// the pool removal unchanged.
        /// </summary>
        public virtual void DeRegisterInstance(BaseClass item, bool force = false) {
			if(item == null) {
                CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 10004, this);
                return;
			}
            
			item.Dispose();
            this.RemoveItemFromPool(item, force);
		}

		/// <summary>
		/// Lazily creates the preload manager on first use and hands the batch of new instances to
		/// it.
		/// </summary>
		protected override void PreLoadDataForNewInstances(List<BaseClass> instances) {
            if(m_preloadManager == null) {
                m_preloadManager = CreateDataPreloadManagerInstance();
            }
            
            if(m_preloadManager != null) {
                m_preloadManager.PreLoadDataForNewInstances(instances);
            }
		}

        #endregion

		#region MetaClasses
		
        /// <summary>
        /// Volatile so that a read on one thread sees the true set after the first successful
        /// MetaClasses load on another.
        /// </summary>
        private volatile bool _metaClassesLoaded = false;
        public bool MetaClassesLoaded => _metaClassesLoaded;

        /// <summary>
        /// Checks the environment's system objects first and falls back to SystemObject, which
        /// tries the pool and then the database. Returns null when the object found is not a
        /// MetaClass.
        /// </summary>
        public override MetaClass MetaClass(Guid id) {
            MetaClass metaClass = null;

            BaseClass metaClassObject;
            if(Environment.TryGetSystemObject(id, out metaClassObject)) {
                metaClass = metaClassObject as MetaClass;
            }
            
            if(metaClass == null) {
                metaClass = SystemObject(id) as MetaClass;
            }
            
            return metaClass;
        }
		
        /// <summary>
        /// The first call passes false and so reads every meta class record into the pool. Once the
        /// flag is set, later calls pass true and only return pooled items. The flag is set only
        /// after a successful read. Exceptions are logged under 10000 and yield an empty list.
        /// </summary>
        public virtual CYVIVEXClassList<MetaClass> MetaClasses() {
			try {
                var metaClassMetaClass = Environment.GetSystemMetaClass(SystemObjects.MetaClass);
			    var allMetaClasses = GetBaseObjects(metaClassMetaClass, _metaClassesLoaded);
                _metaClassesLoaded = true;
                return allMetaClasses.ConvertToMetaClasses();
		    } catch(Exception e) {
				CYVIVEXKernel.LogException(10000, this, e);
			}
			
			return new CYVIVEXClassList<MetaClass>();
		}

        /// <summary>
        /// Scans with a freshly constructed MetaClassScanParameter, so the result depends on that
        /// type's default flag values.
        /// </summary>
        public override CYVIVEXClassList<MetaClass> AllMetaClasses() {
		    var criteria = new MetaClassScanParameter();
		    return ScanForMetaClasses(criteria);
		}
		
		/// <summary>
		/// Filters MetaClasses() with the scan flags. Without a type filter, SystemClassification
		/// instances are left out. The name test is a case-sensitive substring match that rejects
		/// empty names. With the inheritance flag, a null Inheritance keeps only classes whose
		/// InheritanceUID is null; otherwise it keeps those whose InheritanceUID equals it.
		/// </summary>
		private CYVIVEXClassList<MetaClass> ScanForMetaClasses(MetaClassScanParameter scanParameter) {
			var classes = new CYVIVEXClassList<MetaClass>();
			foreach(var mClass in MetaClasses()) {
			    var add = true;

			    if(add && scanParameter.ScanForType) {
			        add = mClass.ClassType.Equals(scanParameter.Type);
			    } else {
			        add = !(mClass is CYVIVEX.Kernel.Classification.SystemClassification);
			    }
			    
			    if(add && scanParameter.ScanForName) {
			        add = !string.IsNullOrEmpty(mClass.Name) && mClass.Name.Contains(scanParameter.Name);
			    }
			    
			    if(add && scanParameter.ScanForInheritance) {
			        var inheritance = mClass.InheritanceUID();
			        var hasInheritance = inheritance != null;
			        
			        if(scanParameter.Inheritance != null) {
			            add = hasInheritance && inheritance.Equals(scanParameter.Inheritance.Value);
			        } else {
			            add = !hasInheritance;
			        }
			    }
			    
			    if(add) {
			     	classes.Add(mClass);   
			    }
			}
			return classes;
		}

        public CYVIVEXClassList<MetaClass> DerivedMetaClasses(MetaClass mClass) {
            // Keeps the meta classes whose InheritanceUID equals the given class's UID; a null
            // mClass throws here.
            var criteria = new MetaClassScanParameter() { ScanForInheritance = true, Inheritance = mClass.UID };
            return ScanForMetaClasses(criteria);
        }

        public CYVIVEXClassList<MetaClass> DerivedMetaClasses(Guid metaClassId) {
            var criteria = new MetaClassScanParameter() { ScanForInheritance = true, Inheritance = metaClassId };
            return ScanForMetaClasses(criteria);
        }

        public virtual CYVIVEXClassList<MetaClass> MetaClasses(MetaClassTypes type) {
            var criteria = new MetaClassScanParameter() { ScanForType = true, Type = type };
		    return ScanForMetaClasses(criteria);
		}
		
        public virtual CYVIVEXClassList<MetaClass> MetaClasses(string nameFilter) {
            var criteria = new MetaClassScanParameter() { ScanForName = true, Name = nameFilter };
		    return ScanForMetaClasses(criteria);
		}
		
        /// <summary>
        /// A null inheritance meta class sets Inheritance to null, which keeps only meta classes
        /// without inheritance.
        /// </summary>
        public virtual CYVIVEXClassList<MetaClass> MetaClasses(MetaClassTypes type, MetaClass inheritance) {
            var criteria = new MetaClassScanParameter() { Type = type, ScanForInheritance = true, Inheritance = inheritance?.UID };
            return ScanForMetaClasses(criteria);
		}

        /// <summary>
        /// Looks up which meta class stores the object with this UID. Four system tables are tried
        /// first: system objects lead by default, while preferContent moves the cache table to the
        /// front. Then every class-type meta class without inheritance is tried, skipping system
        /// classifications and the four tables already queried. Returns null if nothing matches.
        /// </summary>
        protected virtual MetaClass FindMetaClassForUID(Guid uid, bool preferContent = false) {
            var preResolved = preferContent ? 
                                  new[] { SystemObjects.Cache, SystemObjects.Classification, SystemObjects.SystemObject, SystemObjects.ClassificationMetaClass } :
                                  new[] { SystemObjects.SystemObject, SystemObjects.Cache, SystemObjects.Classification, SystemObjects.ClassificationMetaClass };
            
            foreach(var sysObjId in preResolved) {
                var metaClass = this.FetchMetaClassForObjectUID(uid, sysObjId);
                if(metaClass != null) {
                    return metaClass;
                }
            }
            
            foreach(var mClass in MetaClasses(MetaClassTypes.Class, null)) {
                if(mClass.ClassType != MetaClassTypes.SystemClassification && !preResolved.Contains(mClass.SystemObjectID)) {
                    var metaClass = this.FetchMetaClassForObjectUID(uid, mClass);
                    if(metaClass != null) {
                        return metaClass;
                    }
                }
            }

            return null;
        }

		/// <summary>
		/// Resolves the system object enum to its meta class through the environment. It returns
		/// null when there is no environment or no such meta class.
		/// </summary>
		protected virtual MetaClass FetchMetaClassForObjectUID(Guid uid, SystemObjects sysObject) {
		    if(Environment != null) {
                var metaClass = Environment.GetSystemMetaClass(sysObject);
                if(metaClass != null) {
                    return this.FetchMetaClassForObjectUID(uid, metaClass);
                }
		    }
		    return null;
		}
		
		/// <summary>
		/// Asks the DAO of the given meta class for the meta id stored with the object's row and
		/// resolves that id through MetaClass. An empty uid raises an assertion and returns null
		/// without touching the database. DAO exceptions are logged under 10012 and give null.
		/// </summary>
		protected virtual MetaClass FetchMetaClassForObjectUID(Guid uid, MetaClass metaClass) {
		    if(uid == Guid.Empty) {
		        CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 10023, this);
                return null;
		    }

            MetaClass result = null;

            var activity = Guid.NewGuid();
			var conn = DataProvider.GetConnection(activity);
			try {
				if(metaClass != null) {
				    var uidMC = DynamicLiveModeProvider.GetInstance(this.Environment).GetBaseClassDAO(metaClass.UID).SelectMetaID(uid, conn);
					if(uidMC != null) {
						result = this.MetaClass((Guid)uidMC);
					}
				}
            } catch(Exception e) {
				CYVIVEXKernel.LogException(10012, this, e);
			} finally {
				DataProvider.ReleaseConnection(activity);
			}

			return result;
		}
		#endregion

		#region MetaProperties for MetaClass
		
		/// <summary>
		/// Reads the MetaClass2Property relation rows whose LEFTUID is the class and whose RIGHTUID
		/// is non-empty, then loads the meta properties named by their child UIDs in one batch. A
		/// null class returns null; any other failure returns an empty list.
		/// </summary>
		public CYVIVEXClassList<MetaProperty> MetaPropertiesForMetaClass(MetaClass mClass) {
			var actActivity = Guid.NewGuid();
			try {
				if(mClass == null) {
					CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 1110, this);
					return null;
				}
				DataProvider.GetConnection(actActivity);
				
				var c2pRel = Environment.GetSystemRelation(SystemObjects.MetaClass2Property);
				var metaClass = c2pRel?.DataMetaClass;
				if(metaClass != null) {
                    var query = Query.CreateTemporaryInstance(Environment, metaClass);
				    query.AddSearchCriterion("LEFTUID", -1, mClass.UID, QuerySearchItemOperator.EqualTo, true);
				    query.AddSearchCriterion("RIGHTUID", -1, Guid.Empty, QuerySearchItemOperator.Different, true);

					var relData = this.ExecuteContentQuery(query)?.ConvertToRelationData();
					if(relData != null && relData.Count > 0) {
					    var mpUIDs = relData.Select(rd => rd.ChildUID().Value);
                        var mpClass = Environment.GetSystemMetaClass(SystemObjects.MetaProperty);
						    
                        var itemsDictionary = this.GetBaseObjects(mpClass, mpUIDs);
					    return itemsDictionary.ConvertToMetaProperties();
					}
				} else if(!Environment.IsInitializing()) {
					throw new NullReferenceException("MC2MP relation (data MetaClass) mustn't be null");
				}
			} catch(Exception e) {
				CYVIVEXKernel.LogException(10006, this, e);
			} finally {
				DataProvider.ReleaseConnection(actActivity);
			}

			return new CYVIVEXClassList<MetaProperty>();
		}
		
		#endregion

		#region Customizing

		public CustomizingClass GetHighestCustomizing(int versionMajor) {
            return GetHighestCustomizing(versionMajor, -1);		
		}
		
		/// <summary>
		/// Returns the customizing record with the given major version and the highest minor and
		/// revision. Example: records 3.1.4, 3.2.0 and 3.2.5 with versionMinor -1 give 3.2.5; with
		/// versionMinor 1 they give 3.1.4. Any negative minor means no minor filter.
		/// </summary>
		public CustomizingClass GetHighestCustomizing(int versionMajor, int versionMinor) {
		    CustomizingClass.SystemMetaClass(this.Environment);
            var mClass = Environment.GetSystemMetaClass(SystemObjects.Customizing);
            var query = Query.CreateTemporaryInstance(Environment, mClass);
		    query.Limit = 1;
            query.AddSearchCriterion("VERSIONMAJOR", -1, versionMajor, QuerySearchItemOperator.EqualTo, true);
            if(versionMinor >= 0) {
                query.AddSearchCriterion("VERSIONMINOR", -1, versionMinor, QuerySearchItemOperator.EqualTo, true);
            }
            query.AddOrderBy(new QueryOrderBy() { PropertyName = "VERSIONMINOR", Asc = false });
            query.AddOrderBy(new QueryOrderBy() { PropertyName = "VERSIONREVISION", Asc = false });
			var result = this.ExecuteContentQuery(query).FirstOrDefault();
			return result as CustomizingClass;
		}
		
		#endregion

        #region BaseObject
		
		/// <summary>
		/// Returns any pooled object with this id regardless of its patch state. Otherwise it looks
		/// up the meta class through the system object table and loads the object. Exceptions are
		/// logged under 10025 and yield null.
		/// </summary>
		public virtual BaseClass SystemObject(Guid id) {
			try {
                BaseClass poolObj;
                bool poolObjIsObjectPatch;
                if(TryGetItemFromPool(id, out poolObj, out poolObjIsObjectPatch)) {
                    return poolObj;
                }

                var mc = FetchMetaClassForObjectUID(id, SystemObjects.SystemObject);
                if(mc != null) {
                    return GetBaseObject(mc, id);
                }
			} catch(Exception e) {
				CYVIVEXKernel.LogException(10025, this, e);
			}
			return null;
		}

		/// <summary>
		/// Runs a single query for attributes whose OWNER equals the owner's UID. The connection is
		/// released before the readings are turned into objects.
		/// </summary>
		public virtual CYVIVEXClassList<CYVIVEX.Kernel.Attributes.CYVIVEXAttribute> AttributesByOwner(RelationalObject owner) {
			var metaClass = Environment.GetSystemMetaClass(CYVIVEX.Kernel.SystemObjects.Attribute);

			var query = Query.CreateTemporaryInstance(Environment, metaClass);
			query.AddSearchCriterion("OWNER", -1, owner.UID, QuerySearchItemOperator.EqualTo, true);

            var dao = DynamicLiveModeProvider.GetInstance(this.Environment).GetBaseClassDAO(query.FilterClass.UID);
            var actActivity = Guid.NewGuid();
            var conn = DataProvider.GetConnection(actActivity);
            Dictionary<Guid, Data.DynamicLiveMode.DAO.DTO.DBPropertyReadings> dbDictionary;
            try {
                dbDictionary = dao.PerformQuery(query, conn);
            } finally {
                DataProvider.ReleaseConnection(actActivity);
            }
            return this.ExtractObjects<CYVIVEX.Kernel.Attributes.CYVIVEXAttribute>(query.FilterClass, dbDictionary);
		}

        /// <summary>
        /// Loads the attributes of many owners with a separate OWNER-in-set query per slice of at
        /// most MAX_WHERE_IN_SET_LENGTH owners, all on one connection. Example: with a step of
        /// 1000, 2500 owners give three queries covering 0–999, 1000–1999 and 2000–2499. An empty
        /// array returns an empty list without opening a connection.
        /// </summary>
        public virtual CYVIVEXClassList<CYVIVEX.Kernel.Attributes.CYVIVEXAttribute> AttributesByOwner(MetaClass attributeMetaClass, RelationalObject[] owners) {
		    var attributes = new CYVIVEXClassList<CYVIVEX.Kernel.Attributes.CYVIVEXAttribute>();

            if(owners.Length > 0) {
                var dao = DynamicLiveModeProvider.GetInstance(this.Environment).GetBaseClassDAO(attributeMetaClass.UID);
			    var metaClass = Environment.GetSystemMetaClass(CYVIVEX.Kernel.SystemObjects.Attribute);

                var activity = Guid.NewGuid();
    			try {
                    var conn = DataProvider.GetConnection(activity);

                    var pos = 0;
                    var step = MAX_WHERE_IN_SET_LENGTH;

                    while(pos < owners.Length) {
                        var query = Query.CreateTemporaryInstance(Environment, metaClass);
                        var ownerGuids = new List<Guid>();

    				    for(var i = pos; i < (pos + step) && i < owners.Length; i++) {
    				        var owner = owners[i];
    					    ownerGuids.Add(owner.UID);
					    }

				        // Leave out if no criteria have been assigned
    				    if(ownerGuids.Count > 0) {
					        query.AddSearchCriterion("OWNER", -1, ownerGuids, QuerySearchItemOperator.InSet, false);

                            var result = dao.PerformQuery(query, conn);
					        attributes.AddRange(this.ExtractObjects<CYVIVEX.Kernel.Attributes.CYVIVEXAttribute>(attributeMetaClass, result));
				        }
                        
    				    pos += step;
			        }
                } finally {
				    DataProvider.ReleaseConnection(activity);
    			}
            }						

			return attributes;
		}        
		
		/// <summary>
		/// Returns the pooled object when it is a system object, is not an object patch, or may not
		/// have its record updated. A pooled patch that allows record updates is read again from
		/// the database instead. A null meta class or empty id raises an assertion and returns
		/// null.
		/// </summary>
		public BaseClass GetBaseObject(MetaClass metaClass, Guid id) {
		    if(metaClass == null) {
		        CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 1110, this);
		        return null;
		    }
		    
			if(id == Guid.Empty) {
			    CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 1119, this);
			    return null;
			}

            // First try to get the instance from the pool collection
            {
                BaseClass pItem;
                bool pItemIsObjectPatch;
                if(TryGetItemFromPool(id, out pItem, out pItemIsObjectPatch)) {
                    if(pItem.IsSystemObject || !pItemIsObjectPatch || !pItem.RecordUpdateAllowed) {
                        return pItem;
                    }
                }
            }

		    // Otherwise load it from database if not already done
            {
		        // A read that yields zero or several records is treated as not found and returns
		        // null.
		        var items = ReadRecords(metaClass, new Guid[] { id });
		        if(items != null && items.Count == 1) {
		            return items[0];
		        }
		    }

			return null;
		}
		
		/// <summary>
		/// Pool hits are kept unless they are object patches that allow record updates. All other
		/// ids are collected and read in a single ReadRecords call. The result holds pool hits
		/// first, then database records, not the input order. Unlike the single-object lookup,
		/// system objects get no special treatment here.
		/// </summary>
		public CYVIVEXClassList<BaseClass> GetBaseObjects(MetaClass metaClass, IEnumerable<Guid> ids) {
		    if(metaClass == null) {
		        CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 1110, this);
		        return null;
		    }
		    
		    if(ids == null) {
		        CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 1119, this);
		        return null;
		    }
		    
		    var result = new CYVIVEXClassList<BaseClass>();
			
			BaseClass pItem = null;
            bool pItemIsObjectPatch = false;
		    var poolMisses = new List<Guid>();
		    foreach(var id in ids) {
                if(TryGetItemFromPool(id, out pItem, out pItemIsObjectPatch)) {
                    if(!pItemIsObjectPatch || !pItem.RecordUpdateAllowed) {
				        result.Add(pItem);
				        continue;
		            }
		        }
		        poolMisses.Add(id);
		    }
		    
		    // No read happens when every id was served from the pool.
		    var objList = poolMisses.Count() > 0 ? ReadRecords(metaClass, poolMisses.ToArray()) : null;
			if(objList != null) {
				result.AddRange(objList);
			}
			return result;
		}
		
        /// <summary>
        /// Always reads from the database and never consults the pool, unlike GetBaseObject.
        /// </summary>
        public BaseClass LoadBaseObjectFromDB(MetaClass metaClass, Guid id) {
		    if(metaClass == null) {
		        CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 1110, this);
		        return null;
		    }
		    
			if(id == Guid.Empty) {
			    CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 1119, this);
			    return null;
			}

            {
		        var items = ReadRecords(metaClass, new Guid[] { id });
		        if(items != null && items.Count == 1) {
		            return items[0];
		        }
		    }

			return null;
		}

        public virtual CYVIVEXClassList<BaseClass> GetBaseObjects(MetaClass metaClass) {
            return GetBaseObjects(metaClass, false);
		}
		
		/// <summary>
		/// Unless preventInstancing is set, it reads every record of the meta class, running
		/// garbage collection first for classification types. It then returns all pooled items of
		/// that class. A null meta class returns an empty list rather than null.
		/// </summary>
		public CYVIVEXClassList<BaseClass> GetBaseObjects(MetaClass metaClass, bool preventInstancing) {
		    if(metaClass == null) {
		        CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 10021, this);
		        return new CYVIVEXClassList<BaseClass>();
		    }
		    
		    if(!preventInstancing) {
		        if(metaClass.ClassType == MetaClassTypes.Classification) {
                    this.ExecuteGarbageCollection(metaClass);
                }
                this.ReadRecords(metaClass);
		    }

            return this.AllItemsFromPool(metaClass);
		}

        public Content.ContentClass ContentObject(Guid id) {
            return this.ContentObject(id, true);
        }

        /// <summary>
        /// Resolves a content object from the pool or, failing that, by locating its meta class.
        /// preferContent makes the lookup try the cache table first. When no meta class is found,
        /// the system cache meta class is assumed. Results that are not ContentClass instances come
        /// back as null.
        /// </summary>
        public Content.ContentClass ContentObject(Guid id, bool preferContent) {
            try 
            {
                BaseClass poolObj;
                bool poolObjIsObjectPatch;
                if(TryGetItemFromPool(id, out poolObj, out poolObjIsObjectPatch)) 
                {
                    // A pooled item that is not a ContentClass still returns null here; the
                    // database lookup is not tried for it.
                    if(!poolObjIsObjectPatch || !poolObj.RecordUpdateAllowed) 
                    {
                        return poolObj as Content.ContentClass;
                    }
                }
                
                var mc = FindMetaClassForUID(id, preferContent);
                if(mc == null) {
					mc = Environment.GetSystemMetaClass(CYVIVEX.Kernel.SystemObjects.Cache);
				}
				
                return GetBaseObject(mc, id) as Content.ContentClass;
			} catch(Exception e) {
				CYVIVEXKernel.LogException(1044, this, e);
            }
			
			return null;
		}
		
		/// <summary>
		/// Reads the records of the meta class matching the given name and converts them to content
		/// objects; a null meta class returns null.
		/// </summary>
		public virtual CYVIVEXClassList<Content.ContentClass> GetContentObjects(MetaClass metaClass, string name) {
		    if(metaClass == null) {
		        CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 11156, this);
		        return null;
		    }
		    
			return this.ReadRecords(metaClass, name).ConvertToContents();
		}

        /// <summary>
        /// Turns an object with invalid content into one with valid content and the same UID. An
        /// already valid object is returned as is. A new instance is replaced by a fresh instance,
        /// while a stored one is loaded through GetBaseObject. Unsaved property values are then
        /// copied over.
        /// </summary>
        public virtual BaseClass ConvertToValidContent(BaseClass invalidObject) {
            if(invalidObject == null) {
                CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 10098, this);
                return null;
            }
            if(invalidObject.MetaClass == null) {
                CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 10100, this);
                return null;
            }
            
            if(invalidObject.IsDeleted) {
                CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 10099, this);
                return null;
            }

            if(invalidObject.ValidContent) {
                return invalidObject;
            }

            BaseClass contentObject = null;
            if(invalidObject.IsNewInstance) {
                contentObject = invalidObject.MetaClass.CreateNewInstance();
                contentObject.UID = invalidObject.UID;
            } else {
                contentObject = GetBaseObject(invalidObject.MetaClass, invalidObject.UID);
            }
            
            if(contentObject != null) {
                // TrySetValue is used so that a property the target rejects is skipped instead of
                // aborting the copy.
                foreach(var invalidProp in invalidObject.Properties.UnsavedProperties()) {
                    contentObject.TrySetValue(invalidProp.Name, invalidProp.GetValue());
                }
            }
            
            // Returns the result only if it is valid after copying; otherwise the caller gets
            // null.
            return contentObject?.ValidContent == true ? contentObject : null;
        }

        /// <summary>
        /// Runs the query through the DAO of its filter class and releases the connection before
        /// ExtractObjects builds objects from the readings. Many lookups in this file are built on
        /// this method.
        /// </summary>
        public CYVIVEXClassList<BaseClass> ExecuteContentQuery(Query query) {
            Dictionary<Guid, Data.DynamicLiveMode.DAO.DTO.DBPropertyReadings> objectsData;
            var actActivity = Guid.NewGuid();
			var conn = DataProvider.GetConnection(actActivity);
            try {
                objectsData = DynamicLiveModeProvider.GetInstance(this.Environment).GetBaseClassDAO(query.FilterClass.UID).PerformQuery(query, conn);
            } finally {
                DataProvider.ReleaseConnection(actActivity);
            }
            return this.ExtractObjects<BaseClass>(query.FilterClass, objectsData);
        }
        
        /// <summary>
        /// Counts matching rows through the DAO without building any objects; the connection is
        /// released even when counting throws.
        /// </summary>
        public int EvaluateRecordCount(Query query) {
            var actActivity = Guid.NewGuid();
            var conn = DataProvider.GetConnection(actActivity);
            int recordCount;
            try {
                recordCount = DynamicLiveModeProvider.GetInstance(this.Environment).GetBaseClassDAO(query.FilterClass.UID).CountQueryResults(query, conn);
            } finally {
                DataProvider.ReleaseConnection(actActivity);
            }
            return recordCount;
        }
        
        #endregion

		#region Language

		/// <summary>
		/// Loads all language objects; any exception is logged under 103 and gives an empty list.
		/// </summary>
		public virtual CYVIVEXClassList<Language> Languages() {
			try {
				return GetBaseObjects(Language.SystemMetaClass(Environment)).ConvertToLangugages();
			} catch(Exception e) {
				CYVIVEXKernel.LogException(103, this, e);
			}
			
			return new CYVIVEXClassList<Language>();
		}
		
		/// <summary>
		/// The steps run in order and each must succeed before the next: set the environment's
		/// language info, save every language, store the new LanguageCount setting, then adapt the
		/// database for all multi-language meta properties. The environment info is already changed
		/// even if saving later fails.
		/// </summary>
		public bool ApplyLanguages(CYVIVEXClassList<Language> languages) {
		    this.Environment.SetLanguageInfo(languages);
		    if(languages.SaveAllItems()) {
			    if(this.Environment.UpdateSystemSettingInDatabase(CYVIVEX.Kernel.SystemSettings.LanguageCount, languages.Count.ToString())) {
                    var multilanguageProperties = this.GetBaseObjects(this.Environment.GetSystemMetaClass(SystemObjects.MetaProperty)).ConvertToMetaProperties().Where(mp => mp.MultiLanguage);
                    return this.MaintainDataModel(multilanguageProperties);
		        }
		    }
            return false;
		}

		#endregion

		#region Reference

		/// <summary>
		/// Loads the reference through the reference system meta class. It returns null when that
		/// meta class is missing, nothing is found, or an exception is logged under 1034.
		/// </summary>
		public virtual Reference Reference(Guid id) {
			try {
				if(CYVIVEX.Kernel.Reference.SystemMetaClass(Environment) != null) {
					var result = GetBaseObject(CYVIVEX.Kernel.Reference.SystemMetaClass(Environment), id);
					if(result != null) {
						return(Reference) result;
					}
				}
			} catch(Exception e) {
				CYVIVEXKernel.LogException(1034, this, e);
			}

			return null;
		}
		
		/// <summary>
		/// Reads every reference into the pool; FinishSystemDefinitionInitialization calls this
		/// before enabling the system.
		/// </summary>
		public virtual CYVIVEXClassList<Reference> References() {
			try {
				return GetBaseObjects(CYVIVEX.Kernel.Reference.SystemMetaClass(Environment)).ConvertToReferences();
			} catch(Exception e) {
				CYVIVEXKernel.LogException(1035, this, e);
			}

			return new CYVIVEXClassList<Reference>();
		}
		#endregion

		#region Relation

		/// <summary>
		/// Reads the owner's relation data rows, collects their child UIDs and loads those objects
		/// from the right-hand target type. Children not found there are looked up among the
		/// environment's system objects.
		/// </summary>
		public CYVIVEXClassList<RelationalObject> RelatedObjects(Relationship relation, RelationalObject ownerObject) {
		    var relData = RelationDataObjects(ownerObject, relation);
		    var uids = relData.Select(rd => rd.ChildUID().Value);
		    if(uids == null || uids.Count() == 0) {
		        return new CYVIVEXClassList<RelationalObject>();
		    }
		    var objs = this.GetBaseObjects(relation.TargetTypeRight, uids.ToArray());
		    // uids is evaluated lazily, so the relation data is enumerated again here. Ids that
		    // neither lookup finds are left out of the result.
		    uids.Where(id => !objs.ContainsItem(id)).ForEach(id => {
                                                                 BaseClass obj;
		                                                         if(this.Environment.TryGetSystemObject(id, out obj)) {
                                                                     objs.Add(obj);
		                                                         }
		                                                     });
		    return objs.ConvertToRelationalObjects();
		}

		/// <summary>
		/// Loads the relationship through the Relation system meta class; missing objects and
		/// exceptions (logged under 1036) give null.
		/// </summary>
		public virtual Relationship Relation(Guid id) {
			try {
                var baseObj = GetBaseObject(Environment.GetSystemMetaClass(SystemObjects.Relation), id);
                if(baseObj != null) {
                    return (Relationship)baseObj;
                }
			} catch(Exception e) {
				CYVIVEXKernel.LogException(1036, this, e);
			}

			return null;
		}
		
		/// <summary>
		/// Finds the relationship whose RELATIONDATAMETACLASS is the meta class of the given
		/// relation data object. The query is limited to one row, so the first match is returned.
		/// </summary>
		public Relationship Relation(RelationData relationDataObject) {
		    var dataObjMC = relationDataObject.MetaClass;

			var metaClass = Relationship.SystemMetaClass(Environment);

			var query = Query.CreateTemporaryInstance(Environment, metaClass);
			query.Limit = 1;
			query.AddSearchCriterion("RELATIONDATAMETACLASS", -1, dataObjMC.UID, QuerySearchItemOperator.EqualTo, true);

			return this.ExecuteContentQuery(query).FirstOrDefault() as Relationship;
		}

		/// <summary>
		/// Queries the relation's data meta class for rows whose LEFTUID is the owner;
		/// RelatedObjects uses these rows to find the children.
		/// </summary>
		public CYVIVEXClassList<RelationData> RelationDataObjects(RelationalObject owner, Relationship relation) {
			var query = Query.CreateTemporaryInstance(Environment, relation.DataMetaClass);
			query.AddSearchCriterion("LEFTUID", -1, owner.UID, QuerySearchItemOperator.EqualTo, true);
			query.AddSearchCriterion("RIGHTUID", -1, Guid.NewGuid(), QuerySearchItemOperator.Different, true);

            return this.ExecuteContentQuery(query).ConvertToRelationData();
		}

		/// <summary>
		/// Returns the relationships whose left target type is the given meta class, that is, those
		/// where it acts as owner.
		/// </summary>
		public CYVIVEXClassList<Relationship> RelationsByMetaClass(MetaClass mClass) {
		    var metaClass = Relationship.SystemMetaClass(Environment);
			var query = Query.CreateTemporaryInstance(Environment, metaClass);
			query.AddSearchCriterion("TARGETTYPELEFT", -1, mClass.UID, QuerySearchItemOperator.EqualTo, true);
			
            return this.ExecuteContentQuery(query).ConvertToRelationShips();
		}
		#endregion

		#region Reverse Relation

		/// <summary>
		/// Mirror of RelatedObjects: it reads rows by child UID, collects owner UIDs, loads them
		/// from the left-hand target type and then checks environment system objects for any that
		/// are missing.
		/// </summary>
		public CYVIVEXClassList<RelationalObject> ReverseRelatedObjects(Relationship relation, RelationalObject childObject) {
		    var relData = ReverseRelationDataObjects(childObject, relation);
		    var uids = relData.Select(rd => rd.OwnerUID().Value);
		    if(uids == null || uids.Count() == 0) {
		        return new CYVIVEXClassList<RelationalObject>();
		    }
		    var objs = this.GetBaseObjects(relation.TargetTypeLeft, uids);
		    uids.Where(id => !objs.ContainsItem(id)).ForEach(id => {
                                                                 BaseClass obj;
		                                                         if(this.Environment.TryGetSystemObject(id, out obj)) {
                                                                     objs.Add(obj);
		                                                         }
		                                                     });
		    return objs.ConvertToRelationalObjects();
		}

		/// <summary>
		/// A relationship without a data meta class yields an empty list without querying.
		/// </summary>
		public CYVIVEXClassList<RelationData> ReverseRelationDataObjects(RelationalObject childObject, Relationship relationship) {
			if(relationship.DataMetaClass != null) {
				var query = Query.CreateTemporaryInstance(Environment, relationship.DataMetaClass);
				query.AddSearchCriterion("RIGHTUID", -1, childObject.UID, QuerySearchItemOperator.EqualTo, true);
				query.AddSearchCriterion("LEFTUID", -1, Guid.NewGuid(), QuerySearchItemOperator.Different, true);

                return this.ExecuteContentQuery(query).ConvertToRelationData();
			}

			return new CYVIVEXClassList<RelationData>();
		}

		/// <summary>
		/// Returns the relationships whose right target type is the given meta class, that is,
		/// those where it acts as child.
		/// </summary>
		public CYVIVEXClassList<Relationship> ReverseRelationsByMetaClass(MetaClass mClass) {
		    var metaClass = Relationship.SystemMetaClass(Environment);
			var query = Query.CreateTemporaryInstance(Environment, metaClass);
			query.AddSearchCriterion("TARGETTYPERIGHT", -1, mClass.UID, QuerySearchItemOperator.EqualTo, true);
			
            return this.ExecuteContentQuery(query).ConvertToRelationShips();
		}
		#endregion

        #region Selective Lists

		/// <summary>
		/// Reads every selective list into the pool; FinishSystemDefinitionInitialization calls
		/// this right after References.
		/// </summary>
		public virtual CYVIVEXClassList<SelectiveList> SelectiveLists() {
			try {
				return GetBaseObjects(SelectiveList.SystemMetaClass(Environment)).ConvertToSelectiveLists();
			} catch(Exception e) {
				CYVIVEXKernel.LogException(1047, this, e);
			}

			return new CYVIVEXClassList<SelectiveList>();
		}
		#endregion

        #region Performance
		
		/// <summary>
		/// Returns all display-data objects, reading them from the database on every call through
		/// GetBaseObjects.
		/// </summary>
		public virtual CYVIVEXClassList<BaseClass> MetaClassDisplayData() {
			return GetBaseObjects(Environment.GetSystemMetaClass(SystemObjects.MCDisplayData));
		}

        /// <summary>
        /// Updates the setting only when the stored value differs; an unchanged value returns true
        /// without a write. A missing setting is inserted. Exceptions are logged under 5110 and
        /// give false.
        /// </summary>
        public virtual bool SaveSystemSetting(int key, string value) {
            var activity = Guid.NewGuid();
            var conn = DataProvider.GetConnection(activity);
            try {
                var dao = DynamicLiveModeProvider.GetInstance(this.Environment).SystemSettingDAO;
                var sysSetting = dao.GetSystemSetting(key, conn);
                if(sysSetting != null) {
                    if(sysSetting.Value != value) {
                        sysSetting.Value = value;
                        return dao.UpdateSystemSetting(sysSetting, conn);
                    } else {
                        return true;
                    }
                } else {
                    sysSetting = new DAO.DTO.SystemSettingTuple() { Key = key, Value = value };
                    return dao.InsertSystemSetting(sysSetting, conn);
                }
            } catch(Exception e) {
                CYVIVEXKernel.LogException(5110, this, e);
            } finally {
                DataProvider.ReleaseConnection(activity);
            }
            return false;
        }
        
        /// <summary>
        /// Returns true with the stored value when the setting exists. A missing setting or a
        /// logged exception returns false and sets value to null.
        /// </summary>
        public bool LoadSystemSetting(int key, out string value) {
            var activity = Guid.NewGuid();
            var conn = DataProvider.GetConnection(activity);
            try {
                var sysSetting = DynamicLiveModeProvider.GetInstance(this.Environment).SystemSettingDAO.GetSystemSetting(key, conn);
                if(sysSetting != null) {
                    value = sysSetting.Value;
                    return true;
                }
            } catch(Exception e) {
                CYVIVEXKernel.LogException(5110, this, e);
            } finally {
                DataProvider.ReleaseConnection(activity);
            }
            value = null;
            return false;
        }
        
        #endregion

		#region CLASSTools
		
        /// <summary>
        /// Creates a new transfer manager for the named source database on every call.
        /// </summary>
        public Utility.IInstanceDataTransferManager GetInstanceDataTransferManager(string sourceDBName) {
            return new Utility.InstanceDataTransferManager(this.Environment, sourceDBName);
        }
		
		/// <summary>
		/// Without an object, every change log is selected; with one, only that object's entries
		/// for the property are. If the DAO throws, retval stays null and the method returns null.
		/// </summary>
		public CYVIVEX.Kernel.ChangeLog.IPropertyChangeLogItem[] GetAllChangeLogs(BaseClass contentObject, string propertyName) {
		    var changeLogDAO = DynamicLiveModeProvider.GetInstance(this.Environment).ChangeLogDAO;
			var activity = Guid.NewGuid();
			var conn = DataProvider.GetConnection(activity);
		    List<CYVIVEX.Kernel.ChangeLog.IPropertyChangeLogItem> retval = null;
			try {
                if(contentObject == null) {
		            retval = changeLogDAO.SelectAll(conn);
		        } else {
		            retval = changeLogDAO.SelectByObjectAndProperty(contentObject.UID, propertyName, conn);
		        }
			} catch(Exception) {
			} finally {
				DataProvider.ReleaseConnection(activity);
			}

		    return retval?.ToArray();
		}

        #endregion

        #region BackendDesign

        #region MetaClasses without Inheritance

        /// <summary>
        /// Root meta classes are those without inheritance whose inherited class type is not
        /// SystemClassification; both view methods act on this set.
        /// </summary>
        private List<MetaClass> GetRootMetaClasses() {
            var rootMetaClasses = new List<MetaClass>();

            foreach(var mc in this.MetaClasses()) {
                if(mc.Inheritance == null && mc.InheritedClassType != MetaClassTypes.SystemClassification) {
                    rootMetaClasses.Add(mc);
                }
            }
		    
		    return rootMetaClasses;
		}

		#endregion

        #region Views

        /// <summary>
        /// Does nothing and returns false when database adaptation is skipped or the view creation
        /// provider is offline. Otherwise it creates views for the root meta classes inside one
        /// transaction.
        /// </summary>
        public bool CreateAllViews() {
            var ok = false;

            if(!this.SkipDatabaseAdaptation) {
		        var metaClasses = this.GetRootMetaClasses();

			    var actActivity = Guid.NewGuid();
				var conn = DataProvider.GetConnection(actActivity);
				try {
                    if(DynamicLiveModeProvider.GetInstance(this.Environment).ViewCreationProvider.IsOnline()) {
					    // A zero TimeSpan gives the scope no timeout of its own. The view
					    // provider's target connection is enlisted in the ambient transaction so
					    // its work commits or rolls back with the scope.
					    using(var tran = new TransactionScope(TransactionScopeOption.Required, TimeSpan.Zero)) {
                            DynamicLiveModeProvider.GetInstance(this.Environment).ViewCreationProvider.TargetConnection?.EnlistTransaction(Transaction.Current);
				            ok = DynamicLiveModeProvider.GetInstance(this.Environment).DatabaseAdaptionManager.CreateViews(metaClasses, conn);
                            // Complete is reached only if CreateViews returned without throwing;
                            // disposing the scope without it rolls the transaction back.
                            tran.Complete();
					    }
				    }
                } catch(Exception e) {
					CYVIVEXKernel.LogException(-1, this, e);
				    Transaction.Current?.Rollback(e);
				    ok = false;
                } finally {
				    DataProvider.ReleaseConnection(actActivity);
                }
			}

		    return ok;
        }

        /// <summary>
        /// Unlike CreateAllViews, it runs regardless of SkipDatabaseAdaptation. Online state is
        /// checked again inside the scope, and the scope completes even when that second check
        /// fails and nothing is dropped.
        /// </summary>
        public bool DropAllViews() {
            var ok = false;

		    var metaClasses = this.GetRootMetaClasses();

		    var actActivity = Guid.NewGuid();
			var conn = DataProvider.GetConnection(actActivity);
			try {
                if(DynamicLiveModeProvider.GetInstance(this.Environment).ViewCreationProvider.IsOnline()) {
                    using(var tran = new TransactionScope(TransactionScopeOption.Required, TimeSpan.Zero)) {
                        if(DynamicLiveModeProvider.GetInstance(this.Environment).ViewCreationProvider.IsOnline()) {
                            DynamicLiveModeProvider.GetInstance(this.Environment).ViewCreationProvider.TargetConnection?.EnlistTransaction(Transaction.Current);
                            ok = DynamicLiveModeProvider.GetInstance(this.Environment).DatabaseAdaptionManager.DropViews(metaClasses, conn);
				        }
                        tran.Complete();
                    }
                }
            } catch(Exception e) {
				CYVIVEXKernel.LogException(-1, this, e);
				Transaction.Current?.Rollback(e);
				ok = false;
            } finally {
				DataProvider.ReleaseConnection(actActivity);
            }

		    return ok;
        }
        
        #endregion
        
        #endregion

        #region Database Browser
		
        /// <summary>
        /// Returns the database names visible through the connection, or null after logging an
        /// exception under 5219.
        /// </summary>
        public virtual string[] GetDataBaseInstanceNames() {
            var actActivity = Guid.NewGuid();
			var conn = DataProvider.GetConnection(actActivity);
			try {
				return DynamicLiveModeProvider.GetInstance(this.Environment).DatabaseSchemaDAO.GetDatabaseNames(conn);
		    } catch(Exception e) {
				CYVIVEXKernel.LogException(5219, this, e);
			} finally {
				DataProvider.ReleaseConnection(actActivity);
            }

            return null;
		}

        #endregion
	}
}
