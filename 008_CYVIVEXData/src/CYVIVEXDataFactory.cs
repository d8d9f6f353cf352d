/*
 * Builds, caches and queries kernel objects stored in an SQL database, on top of the
 * SQLDataFactory base class. Assigning Environment runs a fixed startup sequence: system objects,
 * selective lists, meta-meta classes and properties, the pool, references, selective lists again,
 * the enabled flag, and finally languages. Lookup methods build SQLStatement trees, turn them into
 * DbCommands through SqlProvider, and create pooled BaseClass instances with
 * ExecReaderAndCreateObjects. Nearly every query adds GetDeleteInfoColumnDescriptor to its where
 * values. Most public methods catch exceptions, log them through CYVIVEXKernel.LogException and
 * return an empty list or null. Initializers come from virtual factory methods; only the selective
 * list initializer and the preload manager are kept in fields, and Terminate clears both.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Linq;

using CYVIVEX.Kernel;
using CYVIVEX.Kernel.ChangeLog;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Data.SQLServer;
using CYVIVEX.Data.Initialize;
using CYVIVEX.Content;

namespace CYVIVEX.Data
{
    /// <summary>
    /// Implementation of the CYVIVEX data factory interface for standard SQL data sources.
    /// </summary>
    public class CYVIVEXDataFactory : SQLDataFactory, IUBIKDataFactory
    {
        #region Properties

        /// <summary>
        /// Stores the CYVIVEX environment containing required system- and configuration data.
        /// </summary>
        public override CYVIVEXEnvironment Environment
        {
            get { return base.Environment; }
            set
            {
                // The base value is set first because InitializeCYVIVEXSystem and the initializers
                // read Environment.
                base.Environment = value;
                // A null value, as assigned by Terminate, only clears the base value. It skips
                // both the pool validity update and InitializeCYVIVEXSystem, so clearing the
                // environment rebuilds nothing.
                if (value != null)
                {
                    // initialize with pool validity periode
                    PoolValidityPeriode = value.ValidityPeriode;

                    // initialize the CYVIVEX environment
                    InitializeCYVIVEXSystem();
                }
            }
        }

        /// <summary>
        /// Stores the initializer instance for SelectiveLists
        /// </summary>
        private ISelectiveListInitializer m_selectiveListInitializer = null;

        /// <summary>
        /// Method creates a new instance of selective list initializer to be used.
        /// This method can be overridden to create an instance of different versions of
        /// selective list initializer.
        /// </summary>
        /// <returns></returns>
        protected virtual ISelectiveListInitializer CreateSelectiveListInitializerInstance()
        {
            // Reads Environment when it is constructed, so it must run after the environment is
            // assigned. The instance built here is cached by SelectiveListInitializer and passed
            // to the pool initializer, so both see the same object.
            return new SelectiveListInitializer_V262(Environment);
        }

        /// <summary>
        /// Returns the selective list initializer
        /// </summary>
        protected ISelectiveListInitializer SelectiveListInitializer
        {
            get
            {
                // The instance is created on first read and reused until Terminate sets the field
                // back to null. If an override returns null, every later read calls the factory
                // method again.
                if (m_selectiveListInitializer == null)
                {
                    m_selectiveListInitializer = CreateSelectiveListInitializerInstance();
                }
                return m_selectiveListInitializer;
            }
        }

        /// <summary>
        /// Method creates an instance of the CYVIVEX system initializer, may be overridden to create
        /// an instance of different versions of the CYVIVEX system initializer.
        /// </summary>
        /// <returns>Returns an instance of the CYVIVEX system initiazilizer to be used</returns>
        protected virtual IUBIKSystemInitializer CreateSystemObjectsInitializerInstance()
        {
            // Receives the factory itself rather than the environment, so the initializer can
            // reach both this factory and its Environment.
            return new SystemObjectsInitializer_V231(this);
        }

        /// <summary>
        /// There is no caching. Every read calls the virtual factory method and returns a new
        /// initializer, so two reads give two distinct instances.
        /// </summary>
        protected IUBIKSystemInitializer SystemObjectsInitializer
        {
            get { return CreateSystemObjectsInitializerInstance(); }
        }

        /// <summary>
        /// Method is called to generate an instance of the meta meta class initializer
        /// that should be used with this data factory.
        /// The method may be overridden to create instances of different meta meta class initializers.
        /// </summary>
        /// <returns>Returns the meta meta class initializer of choice</returns>
        protected virtual IMetaMetaObjectInitializer CreateMetaMetaClassInitializerInstance()
        {
            return new MetaMetaClassInitializer_V252(Environment);
        }

        protected IMetaMetaObjectInitializer MetaMetaClassInitializer
        {
            // Not cached: each read builds a new initializer, so InitializeCYVIVEXSystem keeps the
            // instance it initialized in a local before reading MetaMetaInstance from it.
            get { return CreateMetaMetaClassInitializerInstance(); }
        }

        /// <summary>
        /// Method is called to generate an instance of the meta meta property initializer
        /// that should be used with this data factory.
        /// The method may be overridden to create instances of different meta meta property initializers.
        /// </summary>
        /// <returns>Returns the meta meta property initializer of choice</returns>
        protected virtual IMetaMetaObjectInitializer CreateMetaMetaPropertyInitializerInstance()
        {
            // The database version recorded in Environment picks the implementation: versions at
            // or above V2_5_0 get MetaMetaPropertyInitializer_V250, and older ones get the plain
            // MetaMetaPropertyInitializer. Environment must be non-null here because it is
            // dereferenced without a check.
            if (Environment.CheckMinimumVersionRequirement(CYVIVEXDatabaseVersions.V2_5_0))
            {
                return new MetaMetaPropertyInitializer_V250(Environment);
            }
            else
            {
                return new MetaMetaPropertyInitializer(Environment);
            }
        }

        /// <summary>
        /// Builds a new instance on every read, the same way as MetaMetaClassInitializer.
        /// InitializeCYVIVEXSystem therefore reads it once into a local and later takes
        /// MetaMetaInstance from that same local.
        /// </summary>
        protected IMetaMetaObjectInitializer MetaMetaPropertyInitializer
        {
            get { return CreateMetaMetaPropertyInitializerInstance(); }
        }

        /// <summary>
        /// Method is called to generate and instance of the pool initializer
        /// that should be used with this data factory. The method may be overridden
        /// to create instances of different pool initializers.
        /// </summary>
        /// <returns>Returns the pool initializer of choice</returns>
        protected virtual IPoolInitializer CreatePoolInitializerInstance()
        {
            // Passes the cached selective list initializer, so the pool initializer shares the
            // instance that InitializeCYVIVEXSystem has already initialized.
            return new PoolInitializer(this, SelectiveListInitializer);
        }

        /// <summary>
        /// A new PoolInitializer is built on every read. The caller must set MetaMetaClass and
        /// MetaMetaProperty on the same instance it later initializes, which is why
        /// InitializeCYVIVEXSystem holds it in a local.
        /// </summary>
        protected IPoolInitializer PoolInitializer
        {
            get { return CreatePoolInitializerInstance(); }
        }

        /// <summary>
        /// Method is called to generate and instance of the language initializer
        /// that should be used with this data factory. The method may be overridden
        /// to create instances of different language initializers.
        /// </summary>
        /// <returns></returns>
        protected virtual IUBIKSystemInitializer CreateLanguageInitializerInstance()
        {
            // Receives the factory rather than the environment, like the system objects
            // initializer.
            return new LanguageInitializer(this);
        }

        /// <summary>
        /// A new language initializer is built on every read. InitializeCYVIVEXSystem runs it last,
        /// after Environment.SystemEnabled has been set.
        /// </summary>
        protected IUBIKSystemInitializer LanguageInitializer
        {
            get { return CreateLanguageInitializerInstance(); }
        }

        /// <summary>
        /// Stores the data preload manager reference
        /// </summary>
        private IDataPreloadManager m_preloadManager = null;

        /// <summary>
        /// Unlike the initializer factories, this method is not virtual. PreLoadDataForNewInstances
        /// calls it lazily, and the result is cached in m_preloadManager.
        /// </summary>
        protected IDataPreloadManager CreateDataPreloadManagerInstance()
        {
            return new DataPreloadManager_V250(this);
        }

        #endregion

        #region IDataFactory Interface

        /// <summary>
        /// Method returns the UID of a system object from the given UID key
        /// using the system UID provider.
        /// </summary>
        /// <param name="key">Indicates for which object the UID is being requested</param>
        /// <returns>Returns the UID of the system object</returns>
        private Guid GetUIDForSelectiveList(SystemObjects key)
        {
            return SystemUIDProvider.GetSystemUID(key);
        }

        /// <summary>
        /// Method is called to initialize the CYVIVEX system if a new CYVIVEX environment has been set.
        /// If a valid environment value has been set, the referenced environment instance should
        /// also contain the used CYVIVEX data schema and CYVIVEX data instance version.
        /// Normally this information is stored as system objects within the CYVIVEX data space.
        /// Therefore this method has to first ensure that the required system objects and
        /// its related meta classes and meypernmeta classes are available inside its pool.
        /// </summary>
        public virtual void InitializeCYVIVEXSystem()
        {
            // The order matters. System objects come first. Next, the selective list initializer
            // is created, cached and initialized, so PoolInitializer later receives that
            // initialized instance. The meta-meta class and meta-meta property initializers then
            // produce the MetaMetaInstance values the pool initializer needs before its own
            // Initialize.
            SystemObjectsInitializer.Initialize();
            SelectiveListInitializer.Initialize();

            // Each property read creates a new initializer, so both are held in locals. The
            // MetaMetaInstance values read later must come from the same objects that ran
            // Initialize, not from new, uninitialized ones.
            IMetaMetaObjectInitializer metaMetaClassInit = MetaMetaClassInitializer;
            IMetaMetaObjectInitializer metaMetaPropInit = MetaMetaPropertyInitializer;

            // Initialize metaMetaClasses
            metaMetaClassInit.Initialize();

            // Initialize metaMetaProperties
            metaMetaPropInit.Initialize();

            // Held in a local for the same reason: the two MetaMetaInstance assignments and the
            // Initialize call must all target one PoolInitializer. References() and
            // SelectiveLists() are then called for their effect of reading records into the pool,
            // and their return values are discarded.
            IPoolInitializer poolInitializer = PoolInitializer;

            //Add MetaMetaClasses to Poolinitialization
            poolInitializer.MetaMetaClass = metaMetaClassInit.MetaMetaInstance;

            //Add MetaMetaProperties to Poolinitialization;
            poolInitializer.MetaMetaProperty = metaMetaPropInit.MetaMetaInstance;

            // Add base instances for special objects
            poolInitializer.Initialize();

            // Reread Referencens
            References();

            // Read SelectiveLists
            SelectiveLists();

            // Enable the system
            Environment.SystemEnabled = true;

            // Initialize Languges
            LanguageInitializer.Initialize();
        }

        /// <summary>
        /// Clears both cached fields before clearing the environment. The next Environment
        /// assignment therefore lazily rebuilds the selective list initializer and the preload
        /// manager against the new environment. ClearPool(false) empties the object pool. Assigning
        /// null to Environment then skips re-initialization, because the setter runs initialization
        /// only for non-null values.
        /// </summary>
        public void Terminate()
        {
            m_selectiveListInitializer = null;
            m_preloadManager = null;
            ClearPool(false);
            Environment = null;
        }

        /// <summary>
        /// Overrides the base factory hook that supplies ColumnNameManager, whose IDName,
        /// MetaIDName and DeleteInfoName build the where clauses throughout this class.
        /// </summary>
        protected override IColumnNameManager CreateColumnNameManagerInstance()
        {
            return new ColumnNameManager();
        }

        /// <summary>
        /// Overrides the base factory hook that supplies the table name manager.
        /// </summary>
        protected override ITableNameManager CreateTableNameManagerInstance()
        {
            return new TableNameManager();
        }

        /// <summary>
        /// Overrides the base factory hook that supplies ViewNameManager. Its CreateName turns a
        /// meta class into the view name that most selects in this class read from.
        /// </summary>
        protected override IViewNameManager CreateViewNameManagerInstance()
        {
            return new ViewNameManager();
        }

        public override BaseClass CreateInstance(MetaClass metaClass)
        {
            #region Assertion
            // A null meta class is reported through ThrowAssertion. If that call returns, the
            // method yields null.
            if (metaClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10020, this);
                return null;
            }
            #endregion

            BaseClass instance = null;
            // The meta class's own runtime type takes priority. GetSystemRuntimeType is consulted
            // only when the first lookup gives null.
            Type runtimeType = metaClass.GetRuntimeType();
            if (runtimeType == null)
            {
                // try to check for system class inheritance
                runtimeType = metaClass.GetSystemRuntimeType();
            }
            if (runtimeType != null)
            {
                // Activator.CreateInstance needs an accessible parameterless constructor. If the
                // created object is not a BaseClass, instance stays null instead of causing an
                // invalid cast.
                object obs = Activator.CreateInstance(runtimeType);
                if (obs != null && obs is BaseClass)
                    instance = (BaseClass)obs;
            }
            // A missing runtime type and a non-BaseClass type both end here. The meta class name
            // and ID are logged as a warning, and the caller receives null.
            if (instance == null)
                CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 10019, this, string.Format("mClass={0}, {1}", metaClass.Name, metaClass.ID));
            return instance;
        }

        /// <summary>
        /// When the MC_REFERENCE system object UID is registered and equals id, a
        /// ReferenceMetaClass is returned whatever metaClass is passed. In every other case,
        /// including when that UID is unregistered, the base implementation handles the request.
        /// </summary>
        public override BaseClass CreateInstance(MetaClass metaClass, Guid id)
        {
            Guid refUid = Guid.Empty;
            if (Environment.TryGetSystemObjectUID(SystemObjects.MC_REFERENCE, out refUid))
            {
                if (id.Equals(refUid))
                {
                    Type runtimeType = typeof(ReferenceMetaClass);
                    object obs = Activator.CreateInstance(runtimeType);
                    if (obs != null && obs is ReferenceMetaClass)
                    {
                        return (BaseClass)obs;
                    }
                }
            }

            return base.CreateInstance(metaClass, id);
        }

        /// <summary>
        /// Method adds the given base object instance to its internal management pool.
        /// The method does not check if a similar instance has been added to the pool.
        /// </summary>
        /// <param name="baseObj">Indicates the instance that should be added to the internal data object pool</param>
        public virtual void RegisterNewInstance(BaseClass baseObj)
        {
            #region Assertion
            // A null object goes through ThrowAssertion. If that call returns, nothing is added to
            // the pool.
            if (baseObj == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10014, this);
                return;
            }
            #endregion

            AddItemToPool(baseObj);
        }


        /// <summary>
        /// Method removes the given base object instance from its internal managetment pool.
        /// </summary>
        /// <param name="item">Instance that should be removed from internal pool</param>
        /// <param name="force">
        /// If <code>true</code> all instances providing the same UID as <code>item</code>
        /// are removed from the internal pool even if their types do not match with
        /// <code>item</code>'s type.
        /// If <code>false</code> only instances of the same type and the same UID
        /// are being removed from the internal pool.
        /// </param>
        public virtual void DeRegisterInstance(BaseClass item, bool force = false)
        {
            #region Assertion
            // A null item goes through ThrowAssertion. If that call returns, the pool is left
            // untouched. Otherwise the force flag is passed unchanged to RemoveItemFromPool.
            if (item == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10022, this);
                return;
            }
            #endregion

            RemoveItemFromPool(item, force);
        }

        protected override void PreLoadDataForNewInstances(List<BaseClass> instances)
        {
            // The preload manager is created on the first call and reused until Terminate sets the
            // field to null.
            if (m_preloadManager == null)
            {
                m_preloadManager = CreateDataPreloadManagerInstance();
            }

            if (m_preloadManager != null)
            {
                m_preloadManager.PreLoadDataForNewInstances(instances);
            }
        }

        /// <summary>
        /// Returns the CYVIVEX base object for a given meta class
        /// </summary>
        public virtual CYVIVEXClassList<BaseClass> GetBaseObjects(MetaClass metaClass)
        {
            return GetBaseObjects(metaClass, false);
        }

        /// <summary>
        /// Returns the CYVIVEX base object for a given meta class
        /// </summary>
        public virtual CYVIVEXClassList<BaseClass> GetBaseObjects(MetaClass metaClass, bool preventInstancing)
        {
            #region Assertion
            // A null meta class is asserted. If the assertion returns, the caller gets an empty
            // list rather than null, so it can iterate the result without a check.
            if (metaClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10021, this);
                return new CYVIVEXClassList<BaseClass>();
            }
            #endregion

            // When preventInstancing is true, the database is not touched and only instances
            // already in the pool are returned. Otherwise records are read first, so the pooled
            // set reflects the database.
            if (!preventInstancing)
            {
                // delete old instances
                if (metaClass.ClassType == MetaClassTypes.UT_MCLASSINFO)
                {
                    ExecuteGarbageCollection(metaClass);
                }

                // Read data records from DB
                ReadRecords(metaClass);
            }

            // get all items from pool
            return AllItemsFromPool(metaClass);
        }

        public virtual bool InitializeUnloadedProperties(BaseClass baseObj)
        {
            #region Assertion

            // Both the object and its meta class are required, because the select targets the view
            // named after baseObj.MetaClass. Each missing one asserts with its own code and then
            // returns false.
            if (baseObj == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10015, this);
                return false;
            }

            if (baseObj.MetaClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10016, this);
                return false;
            }

            #endregion

            try
            {
                // Only properties that are not yet initialized are requested. If none are left,
                // the method skips the query and returns false.
                CYVIVEXPropertyList<BaseProperty> props = baseObj.Properties.NotInitializedProperties();
                if (props.Count > 0)
                {
                    // The uninitialized properties are converted to column descriptors, so the
                    // select lists exactly those columns.
                    DBColumnDescriptor[] colDesc = PropertyToColumnDescriptorConverter.ConvertToColumnDescriptors(ColumnDescriptors(props));

                    // The first where value skips deleted rows, and the second matches the
                    // object's own UID on the ID column. Together they limit the read to this
                    // object's row in its class view.
                    DBColumnDescriptor[] whereValues = new DBColumnDescriptor[2];
                    whereValues[0] = GetDeleteInfoColumnDescriptor(); // get only non-deleted objects
                    whereValues[1] = new DBColumnDescriptor(ColumnNameManager.IDName, baseObj.UID, DbType.Guid);

                    SQLStatement statement = SQLStatement.CreateSelectStatement(
                        ViewNameManager.CreateName(baseObj.MetaClass),
                        SQLStatement.CreateSelectPart(colDesc),
                        SQLStatement.CreateWherePart(whereValues));

                    DbCommand command = SqlProvider.BuildSelectCommand(statement, whereValues);
                    // The result of ExecReaderAndReloadObject becomes the return value. Any
                    // exception from building or running the command is logged and turned into
                    // false.
                    return ExecReaderAndReloadObject(baseObj, command);
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(via: this, errorCode: 10017, e: ex);
            }

            return false;
        }

        #endregion

        #region Load Meta Class

        /// <summary>
        /// Returns a meta class using its unique id
        /// </summary>
        /// <param name="id">UID of meta class to be returned</param>
        /// <returns>Retunrns the requested meta class instance otherwise null</returns>
        public override MetaClass MetaClass(Guid id)
        {
            // is meta class a system class
            BaseClass baseObj = null;
            // Meta classes that are system objects come straight from the environment, so no query
            // is needed. A system object that is not a MetaClass falls through to the lookup
            // below.
            if (Environment.TryGetSystemObject(id, out baseObj))
            {
                if (baseObj is MetaClass)
                {
                    return baseObj as MetaClass;
                }
            }

            // Loads the object through GetBaseObject under the MC_METACLASS system meta class.
            // Anything that is not a MetaClass, including null, gives null.
            BaseClass po = GetBaseObject(Environment.GetSystemMetaClass(SystemObjects.MC_METACLASS), id);
            if (po is MetaClass)
                return (MetaClass)po;
            return null;
        }

        #endregion

        #region Load Meta Classes

        public override CYVIVEXClassList<MetaClass> MetaClasses()
        {
            try
            {
                // Goes through GetBaseObjects, so the meta-meta class records are re-read into the
                // pool before the whole pooled set is converted. Failures are logged, and an empty
                // list is returned.
                CYVIVEXClassList<BaseClass> po = GetBaseObjects(CYVIVEX.Kernel.MetaMetaClass.SystemMetaClass(this.Environment));
                return po.ConvertToMetaClasses();
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(errorCode: 10000, via: this, e: ex);
            }
            return new CYVIVEXClassList<MetaClass>();
        }

        /// <summary>
        /// Searches for meta classes subject to the arguments of the class passed in as argument
        /// </summary>
        /// <param name="scanParameter">Defines the filters to be used for scanning for meta classes</param>
        /// <returns></returns>
        private CYVIVEXClassList<MetaClass> ScanForMetaClasses(MetaClassScanParameter scanParameter)
        {
            try
            {
                // Every scan reads from the view of the MC_METACLASS system meta class and creates
                // its results as instances of that class.
                MetaClass metaClass = Environment.GetSystemMetaClass(SystemObjects.MC_METACLASS);
                SQLStatement[] preParts = null;

                List<DBColumnDescriptor> whereValues = new List<DBColumnDescriptor>();
                DBColumnDescriptor deleteInfo = GetDeleteInfoColumnDescriptor();
                // The delete-info descriptor is always the first where value. The optional filters
                // below are appended after it, and the same descriptor instance is reused in the
                // top-level sub-select.
                whereValues.Add(deleteInfo);

                // A type filter needs both ScanForType and a Type that is nonzero once cast to
                // uint. A zero Type adds no type condition even when ScanForType is set. The value
                // is sent as its Int32 number in string form with DbType.Int32.
                if (scanParameter.ScanForType && (uint)scanParameter.Type != 0)
                {
                    // Column names come from CreateColumnName. If it returns an empty name, that
                    // filter is dropped and the scan still runs without it.
                    string typeCol = CreateColumnName(SystemStrings.ATT_METACLASS_TYPE);
                    if (!String.IsNullOrEmpty(typeCol))
                    {
                        whereValues.Add(new DBColumnDescriptor(typeCol, Convert.ToInt32(scanParameter.Type).ToString(), DbType.Int32));
                    }
                }
                if (scanParameter.ScanForName)
                {
                    string nameCol = CreateColumnName(SystemStrings.ATT_BO_NAME);
                    if (!String.IsNullOrEmpty(nameCol))
                    {
                        // LikeOperator makes this a LIKE comparison, so the caller's Name is used
                        // as a pattern as given.
                        whereValues.Add(new DBColumnDescriptor(nameCol, scanParameter.Name, DbType.String) { LikeOperator = true });
                    }
                }
                if (scanParameter.ScanForInheritance)
                {
                    string inhCol = CreateColumnName(SystemStrings.ATT_METACLASS_INHERITANCE);
                    if (!String.IsNullOrEmpty(inhCol))
                    {
                        // A null Inheritance still adds the inheritance column, with a null Guid
                        // value, rather than skipping the filter. So MetaClasses(type, null) and
                        // DerivedMetaClasses(null) constrain the column instead of ignoring it.
                        Guid? id = null;
                        if (scanParameter.Inheritance != null)
                        {
                            id = scanParameter.Inheritance.UID;
                        }
                        whereValues.Add(new DBColumnDescriptor(inhCol, id, DbType.Guid));
                    }
                }

                // Top-level mode adds the condition "ID IN (select MetaIDName from the same meta
                // class view where not deleted)". It keeps only meta classes whose ID appears as
                // the meta ID of some non-deleted row in that view.
                if (scanParameter.OnlyTopLevelMetaClasses)
                {
                    string metaCol = this.ColumnNameManager.MetaIDName;
                    if (!String.IsNullOrEmpty(metaCol))
                    {
                        SQLStatement statement =
                            SQLStatement.CreateSelectStatement(
                                this.ViewNameManager.CreateName(metaClass),
                                SQLStatement.CreateSelectPart(this.ColumnNameManager.MetaIDName),
                                SQLStatement.CreateWherePart(deleteInfo));
                        SQLInStruct inStruct = new SQLInStruct(this.ColumnNameManager.IDName, statement);
                        // The IN sub-select is passed as a pre-part to CreateWherePart, next to
                        // the ordinary where values.
                        preParts = new SQLStatement[1] { inStruct };
                    }
                }

                // No select part is given, so the statement uses the builder's default select list
                // for full object creation.
                SQLStatement sqlstatement = SQLStatement.CreateSelectStatement(
                    this.ViewNameManager.CreateName(metaClass),
                    null,
                    SQLStatement.CreateWherePart(whereValues.ToArray(), preParts));

                // Parameters are bound from the same whereValues array used to build the where
                // part, so values and placeholders come from one list.
                DbCommand dbCmd = SqlProvider.BuildSelectCommand(sqlstatement, whereValues.ToArray());
                CYVIVEXClassList<BaseClass> result = ExecReaderAndCreateObjects(metaClass, dbCmd);
                // Any failure from building the command through object conversion is logged, and
                // the caller gets an empty list.
                return result.ConvertToMetaClasses();
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(via: this, errorCode: 10016, e: ex);
            }
            return new CYVIVEXClassList<MetaClass>();
        }

        public virtual CYVIVEXClassList<MetaClass> AllMetaClasses()
        {
            // A default MetaClassScanParameter applies only the delete-info filter, so every
            // non-deleted row of the meta class view is returned.
            return ScanForMetaClasses(new MetaClassScanParameter());
        }

        public virtual CYVIVEXClassList<MetaClass> TopLevelMetaClasses()
        {
            // Only the top-level sub-select is added to the delete-info filter.
            return ScanForMetaClasses(new MetaClassScanParameter()
            {
                OnlyTopLevelMetaClasses = true,
            });
        }

        public virtual CYVIVEXClassList<MetaClass> MetaClasses(MetaClassTypes type)
        {
            // Filters by type alone. A Type whose numeric value is zero adds no type condition.
            return ScanForMetaClasses(new MetaClassScanParameter()
            {
                ScanForType = true,
                Type = type
            });
        }

        public virtual CYVIVEXClassList<MetaClass> MetaClasses(string nameFilter)
        {
            // The name filter is compared with LIKE.
            return ScanForMetaClasses(new MetaClassScanParameter()
            {
                ScanForName = true,
                Name = nameFilter,
            });
        }

        public virtual CYVIVEXClassList<MetaClass> MetaClasses(MetaClassTypes type, MetaClass inheritance)
        {
            // Combines the type filter with the inheritance column. A null inheritance adds that
            // column with a null value, so this overload is never type-only.
            return ScanForMetaClasses(new MetaClassScanParameter()
            {
                ScanForType = true,
                Type = type,
                ScanForInheritance = true,
                Inheritance = inheritance,
            });
        }

        public virtual CYVIVEXClassList<MetaProperty> MetaPropertiesForMetaClass(MetaClass mClass)
        {
            try
            {
                #region Assertion
                // Unlike most methods here, a null meta class returns null after the assertion,
                // not an empty list.
                if (mClass == null)
                {
                    CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1110, this);
                    return null;
                }
                #endregion

                // Result rows are created as instances of the MC_METAPROPERTY system meta class.
                MetaClass mClassClass = Environment.GetSystemMetaClass(SystemObjects.MC_METAPROPERTY);
                string mClassIDCol = CreateColumnName(SystemStrings.ATT_METAPROPERTY_METACLASSID);
                // If the meta class ID column name is empty, the query is skipped and the method
                // returns an empty list.
                if (mClassIDCol.Length > 0)
                {
                    DBColumnDescriptor deleteInfo = null;
                    if(CurrentDeleteLevel >= 0)
                    {
                        deleteInfo = new DBColumnDescriptor(ColumnNameManager.DeleteInfoName, CurrentDeleteLevel, DbType.Int32); // delete info greater or equal CurrentDeleteLevel
                    }
                    
                    // Reads only non-deleted meta properties whose meta class ID column equals the
                    // given class UID.
                    DBColumnDescriptor[] whereValues = new DBColumnDescriptor[2];
                    whereValues[0] = GetDeleteInfoColumnDescriptor(); // get only non-deleted objects
                    whereValues[1] = new DBColumnDescriptor(mClassIDCol, mClass.UID, DbType.Guid);

                    // The view name is a fixed string here, not one derived through
                    // ViewNameManager as in the other queries.
                    string viewName = "URV_METAPROPERTIES";

                    SQLStatement statement = SQLStatement.CreateSelectStatement(
                        viewName,
                        null,
                        SQLStatement.CreateWherePart(whereValues));

                    DbCommand command = SqlProvider.BuildSelectCommand(statement, whereValues);
                    CYVIVEXClassList<BaseClass> po = ExecReaderAndCreateObjects(mClassClass, command);

                    // Exceptions from the query or the conversion are logged with their own error
                    // code, and an empty list is returned.
                    return po.ConvertToMetaProperties();
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(via: this, errorCode: 10006, e: ex);
            }
            return new CYVIVEXClassList<MetaProperty>();
        }

        public virtual CYVIVEXClassList<MetaClass> DerivedMetaClasses(MetaClass mClass)
        {
            // Scans only by the inheritance column, so only meta classes whose recorded
            // inheritance matches mClass's UID come back. A null mClass makes the filter value
            // null.
            return ScanForMetaClasses(new MetaClassScanParameter()
            {
                ScanForInheritance = true,
                Inheritance = mClass
            });
        }

        public virtual Reference Reference(Guid id)
        {
            try
            {
                // If the Reference system meta class is missing, nothing is read and the method
                // returns null.
                MetaClass refClass = CYVIVEX.Kernel.Reference.SystemMetaClass(Environment);
                if (refClass != null)
                {
                    BaseClass po = GetBaseObject(CYVIVEX.Kernel.Reference.SystemMetaClass(Environment), id);
                    // A found object that is not a Reference makes the cast throw. The catch below
                    // logs it, and the method returns null.
                    if (po != null)
                        return (Reference)po;
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(via: this, errorCode: 10009, e: ex);
            }
            return null;
        }

        public virtual CYVIVEXClassList<Reference> References()
        {
            try
            {
                // Reads through GetBaseObjects, which re-reads reference records into the pool.
                // InitializeCYVIVEXSystem calls this for that effect and ignores the returned
                // list.
                CYVIVEXClassList<BaseClass> po = GetBaseObjects(CYVIVEX.Kernel.Reference.SystemMetaClass(this.Environment));
                return po.ConvertToReferences();
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(via: this, errorCode: 10008, e: ex);
            }
            return new CYVIVEXClassList<Reference>();
        }

        public virtual CYVIVEXClassList<CYVIVEXAttribute> AttributesByOwner(MetaClass atttributeMetaClass, RelationalObject[] owners)
        {
            // The result list is created before the loop, so chunks converted before a failure are
            // kept and returned.
            var result = new CYVIVEXClassList<CYVIVEXAttribute>();

            string ownerCol = CreateColumnName(SystemStrings.ATT_ATTRIBUT_OBJECTID);
            // A null attribute meta class or an empty owner column skips all queries. It triggers
            // an assertion and returns the empty list.
            if (atttributeMetaClass != null && ownerCol.Length > 0)
            {
                // Owner UIDs are turned into strings and split into chunks of at most
                // MAX_WHERE_IN_SET_LENGTH. Each chunk runs its own query, which bounds the size of
                // every IN set. With a limit of N, 2N+1 owners run three queries of N, N and 1
                // owners.
                foreach (string[] sourceUIDs in SplitArray<string>(ToStringArray(owners), MAX_WHERE_IN_SET_LENGTH))
                {
                    SqlSet objectSet = new SqlSet();
                    objectSet.InitWithStringArray(sourceUIDs);
                    // Only the delete-info descriptor is bound as a parameter. The owner UIDs go
                    // into the IN set built from the string array.
                    DBColumnDescriptor[] vars = new DBColumnDescriptor[] { GetDeleteInfoColumnDescriptor() };
                    SQLStatement[] preParts = new SQLStatement[1] { new SQLInStruct(ownerCol, objectSet) };

                    SQLStatement statement = SQLStatement.CreateSelectStatement(this.ViewNameManager.CreateName(atttributeMetaClass), null, SQLStatement.CreateWherePart(vars, preParts));

                    DbCommand command = SqlProvider.BuildSelectCommand(statement, vars);
                    // Each chunk's results are converted to attributes and appended in chunk
                    // order.
                    result.AddRange(ExecReaderAndCreateObjects(atttributeMetaClass, command).ConvertToAttributes());
                }
            }
            else
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 100006, this);
            }

            return result;
        }

        public virtual CYVIVEXClassList<CYVIVEXAttribute> AttributesByOwner(RelationalObject owner)
        {
            // Wraps a single owner in an array and uses the MC_ATTRIBUTE system meta class.
            return AttributesByOwner(Environment.GetSystemMetaClass(SystemObjects.MC_ATTRIBUTE), new RelationalObject[] { owner });
        }

        public virtual Relationship Relation(Guid id)
        {
            try
            {
                // A found object that is not a Relationship makes the cast throw. The catch logs
                // it, and the method returns null.
                BaseClass po = GetBaseObject(Environment.GetSystemMetaClass(SystemObjects.MC_RELATIONSHIP), id);
                if (po != null)
                    return (Relationship)po;
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(via: this, errorCode: 10013, e: ex);
            }
            return null;
        }

        public virtual CYVIVEXClassList<Relationship> RelationsByMetaClass(MetaClass mClass)
        {
            #region Initial Assertions
            // A null meta class is asserted, and an empty list is returned.
            if (mClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10007, this);
                return new CYVIVEXClassList<Relationship>();
            }
            #endregion

            try
            {
                MetaClass relationByLeftMetaClass = Environment.GetSystemMetaClass(SystemObjects.MC_RELATIONSHIP);
                string mClassCol = CreateColumnName(SystemStrings.ATT_RELATIONSHIP_LEFT_METACLASS);
                // Selects relationships whose left meta class column equals mClass's UID, reading
                // from the view of the MC_RELATIONSHIP system meta class.
                if (relationByLeftMetaClass != null && mClassCol.Length > 0)
                {
                    DBColumnDescriptor[] vars = new DBColumnDescriptor[2];
                    vars[0] = GetDeleteInfoColumnDescriptor(); // get only non-deleted objects
                    vars[1] = new DBColumnDescriptor(mClassCol, mClass.UID, DbType.Guid);

                    SQLStatement statement =
                        SQLStatement.CreateSelectStatement(
                            this.ViewNameManager.CreateName(relationByLeftMetaClass),
                            null,
                            SQLStatement.CreateWherePart(vars));

                    DbCommand command = SqlProvider.BuildSelectCommand(statement, vars);
                    CYVIVEXClassList<BaseClass> po = ExecReaderAndCreateObjects(relationByLeftMetaClass, command);
                    return po.ConvertToRelationShips();
                }
                // Reached only when the relationship meta class or the left-meta-class column is
                // missing. After the assertion, an empty list is returned.
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10008, this);
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(via: this, errorCode: 10014, e: ex);
            }
            return new CYVIVEXClassList<Relationship>();
        }

        public virtual CYVIVEXClassList<Relationship> ReverseRelationsByMetaClass(MetaClass mClass)
        {
            #region Initial Assertions
            // A null meta class is asserted, and an empty list is returned.
            if (mClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10013, this);
                return new CYVIVEXClassList<Relationship>();
            }
            #endregion

            try
            {
                MetaClass relationByRightMetaClass = Environment.GetSystemMetaClass(SystemObjects.MC_RELATIONSHIP);
                string mClassCol = CreateColumnName(SystemStrings.ATT_RELATIONSHIP_RIGHT_METACLASS);
                // Mirrors RelationsByMetaClass, but matches the right meta class column, so it
                // finds relationships where mClass is the right side.
                if (relationByRightMetaClass != null && mClassCol.Length > 0)
                {
                    DBColumnDescriptor[] vars = new DBColumnDescriptor[2];
                    vars[0] = GetDeleteInfoColumnDescriptor(); // get only non-deleted objects
                    vars[1] = new DBColumnDescriptor(mClassCol, mClass.UID, DbType.Guid);

                    SQLStatement statement =
                        SQLStatement.CreateSelectStatement(
                            this.ViewNameManager.CreateName(relationByRightMetaClass),
                            null,
                            SQLStatement.CreateWherePart(vars));

                    DbCommand command = SqlProvider.BuildSelectCommand(statement, vars);
                    CYVIVEXClassList<BaseClass> po = ExecReaderAndCreateObjects(relationByRightMetaClass, command);
                    return po.ConvertToRelationShips();
                }
                // Reached only when the relationship meta class or the right-meta-class column is
                // missing.
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10008, this);
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(via: this, errorCode: 10014, e: ex);
            }
            return new CYVIVEXClassList<Relationship>();
        }

        /// <summary>
        /// Loads relational objects related for a given relationship
        /// </summary>
        /// <param name="relation">Relationship that should be used to load related objects</param>
        /// <param name="ownerObject">Object that should be used as context of the relation</param>
        /// <returns>CYVIVEXClassList object is returned that contains the loaded relational objects</returns>
        public virtual CYVIVEXClassList<RelationalObject> RelatedObjects(Relationship relation, RelationalObject ownerObject)
        {
            #region Initial Assertions
            // Both arguments are required. Each missing one has its own assertion code and returns
            // an empty list.
            if (relation == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10009, this);
                return new CYVIVEXClassList<RelationalObject>();
            }

            if (ownerObject == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10010, this);
                return new CYVIVEXClassList<RelationalObject>();
            }
            #endregion

            try
            {
                string dataLeftCol = CreateColumnName(SystemStrings.ATT_RELATIONDATA_LEFT_UID);
                string dataRightCol = CreateColumnName(SystemStrings.ATT_RELATIONDATA_RIGHT_UID);

                // If either relation-data column name is empty, nothing is queried and the method
                // returns an empty list.
                if (dataLeftCol.Length > 0 && dataRightCol.Length > 0)
                {
                    DBColumnDescriptor[] whereVars = new DBColumnDescriptor[] { GetDeleteInfoColumnDescriptor() };

                    // The inner filter picks non-deleted data rows whose left UID equals the
                    // owner's UID.
                    DBColumnDescriptor[] innerWhereVars = new DBColumnDescriptor[2];
                    innerWhereVars[0] = new DBColumnDescriptor(dataLeftCol, ownerObject.UID, DbType.Guid);
                    innerWhereVars[1] = GetDeleteInfoColumnDescriptor();

                    // The inner select returns the right-side UIDs from the view of the relation's
                    // data meta class.
                    SQLStatement innerStatement =
                        SQLStatement.CreateSelectStatement(
                            this.ViewNameManager.CreateName(relation.DataMetaClass),
                            SQLStatement.CreateSelectPart(dataRightCol),
                            SQLStatement.CreateWherePart(innerWhereVars));

                    // The outer select reads full non-deleted rows from the right target type's
                    // view whose ID is among those UIDs. The path is owner, then data rows, then
                    // right-side objects.
                    SQLStatement outerStatement =
                        SQLStatement.CreateSelectStatement(
                            this.ViewNameManager.CreateName(relation.TargetTypeRight),
                            null,
                            SQLStatement.CreateWherePart(
                                whereVars,
                                new SQLInStruct(this.ColumnNameManager.IDName, innerStatement)));

                    // Parameters are bound from innerWhereVars, which holds the owner UID together
                    // with a delete-info descriptor of the kind used in the outer filter.
                    DbCommand command = SqlProvider.BuildSelectCommand(outerStatement, innerWhereVars);
                    // Objects are created as the relationship's right target type, matching the
                    // view the outer select reads from.
                    CYVIVEXClassList<BaseClass> po = ExecReaderAndCreateObjects(relation.TargetTypeRight, command);
                    return po.ConvertToRelationalObjects();
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(via: this, errorCode: 10011, e: ex);
            }
            return new CYVIVEXClassList<RelationalObject>();
        }

        /// <summary>
        /// Loads relational objects related for a given relationship
        /// </summary>
        /// <param name="relation">Relationship that should be used to load related objects</param>
        /// <param name="childObject">Object that should be used as context of the relation</param>
        /// <returns>CYVIVEXClassList object is returned that contains the loaded relational objects</returns>
        public virtual CYVIVEXClassList<RelationalObject> ReverseRelatedObjects(Relationship relation, RelationalObject childObject)
        {
            #region Initial Assertions
            // Both arguments are required. Each missing one has its own assertion code and returns
            // an empty list.
            if (relation == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10011, this);
                return new CYVIVEXClassList<RelationalObject>();
            }

            if (childObject == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10012, this);
                return new CYVIVEXClassList<RelationalObject>();
            }
            #endregion

            try
            {
                string dataLeftCol = CreateColumnName(SystemStrings.ATT_RELATIONDATA_LEFT_UID);
                string dataRightCol = CreateColumnName(SystemStrings.ATT_RELATIONDATA_RIGHT_UID);

                if (dataLeftCol.Length > 0 && dataRightCol.Length > 0)
                {
                    DBColumnDescriptor[] whereVars = new DBColumnDescriptor[1];
                    whereVars[0] = GetDeleteInfoColumnDescriptor(); // get only non-deleted objects

                    // This is the mirror of RelatedObjects: data rows are matched on the right UID
                    // column against the child's UID, and their left UIDs are selected.
                    DBColumnDescriptor[] innerWhereVars = new DBColumnDescriptor[2];
                    innerWhereVars[0] = new DBColumnDescriptor(dataRightCol, childObject.UID, DbType.Guid);
                    innerWhereVars[1] = GetDeleteInfoColumnDescriptor();

                    SQLStatement innerStatement =
                        SQLStatement.CreateSelectStatement(
                            this.ViewNameManager.CreateName(relation.DataMetaClass),
                            SQLStatement.CreateSelectPart(dataLeftCol),
                            SQLStatement.CreateWherePart(innerWhereVars));

                    // The outer select reads non-deleted objects from the left target type's view
                    // whose ID is in the inner left-UID set.
                    SQLStatement outerStatement =
                        SQLStatement.CreateSelectStatement(
                            this.ViewNameManager.CreateName(relation.TargetTypeLeft),
                            null,
                            SQLStatement.CreateWherePart(
                                whereVars,
                                new SQLInStruct(this.ColumnNameManager.IDName, innerStatement)));

                    // As in RelatedObjects, parameters come from innerWhereVars, which holds the
                    // child UID and a delete-info descriptor.
                    DbCommand command = SqlProvider.BuildSelectCommand(outerStatement, innerWhereVars);
                    CYVIVEXClassList<BaseClass> po = ExecReaderAndCreateObjects(relation.TargetTypeLeft, command);
                    return po.ConvertToRelationalObjects();
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(via: this, errorCode: 10011, e: ex);
            }
            return new CYVIVEXClassList<RelationalObject>();
        }

        /// <summary>
        /// Queries data records of a given relationship session for a given relationship owner/child.
        /// </summary>
        /// <param name="owner">Relationship owner or child object that could also be a complex object or URL object to search for</param>
        /// <param name="relation">Relationship session to use for search process</param>
        /// <returns>Returns all found relationship data objects</returns>
        public virtual CYVIVEXClassList<RelationData> RelationDataObjects(RelationalObject owner, Relationship relation)
        {
            #region Initial Assertions
            // Both arguments are required. The result is an empty list whenever either one is
            // null.
            if (owner == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10017, this);
                return new CYVIVEXClassList<RelationData>();
            }

            if (relation == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10018, this);
                return new CYVIVEXClassList<RelationData>();
            }
            #endregion

            // Created outside the try block, so data rows already added when an exception occurs
            // are still returned.
            CYVIVEXClassList<RelationData> relationDatas = new CYVIVEXClassList<RelationData>();

            try
            {
                MetaClass dataClass = relation.DataMetaClass;
                string leftCol = CreateColumnName(SystemStrings.ATT_RELATIONDATA_LEFT_UID);

                // If the relation has no data meta class or the left UID column name is empty, the
                // method returns the empty list.
                if (dataClass != null && leftCol.Length > 0)
                {
                    // Reads non-deleted data rows of this relationship whose left UID equals the
                    // owner's UID.
                    DBColumnDescriptor[] vars = new DBColumnDescriptor[2];
                    vars[0] = GetDeleteInfoColumnDescriptor(); // get only non-deleted objects
                    vars[1] = new DBColumnDescriptor(leftCol, owner.UID, DbType.Guid);

                    SQLStatement statement =
                        SQLStatement.CreateSelectStatement(
                            this.ViewNameManager.CreateName(dataClass),
                            null,
                            SQLStatement.CreateWherePart(vars));

                    DbCommand command = SqlProvider.BuildSelectCommand(statement, vars);
                    CYVIVEXClassList<BaseClass> relationDataObjects = ExecReaderAndCreateObjects(dataClass, command);
                    if (relationDataObjects.Count > 0)
                    {
                        // Targets are pre-read unless the right target type is null or is one of
                        // the six listed global types. For any other type, a single RelatedObjects
                        // call loads all children, so each data row can be linked without a lookup
                        // per row.
                        bool preReadTargets = false;
                        MetaClass rightTargetMetaClass = relation.TargetTypeRight;
                        if (rightTargetMetaClass != null)
                        {
                            preReadTargets =
                                (rightTargetMetaClass.ClassType != MetaClassTypes.GLOBAL_BASE) &&
                                (rightTargetMetaClass.ClassType != MetaClassTypes.GLOBAL_CO_REFATT) &&
                                (rightTargetMetaClass.ClassType != MetaClassTypes.GLOBAL_DMS) &&
                                (rightTargetMetaClass.ClassType != MetaClassTypes.GLOBAL_CONTENT) &&
                                (rightTargetMetaClass.ClassType != MetaClassTypes.GLOBAL_RELATION_DATA) &&
                                (rightTargetMetaClass.ClassType != MetaClassTypes.GLOBAL_URLOBJECT);
                        }
                        // Stays null when pre-reading is skipped. The null check in the loop below
                        // covers that case.
                        Dictionary<Guid, RelationalObject> preReadObjects = null;
                        if (preReadTargets)
                        {
                            preReadObjects = new Dictionary<Guid, RelationalObject>();

                            CYVIVEXClassList<RelationalObject> relatedObjects = RelatedObjects(relation, owner);
                            if (relatedObjects != null)
                            {
                                foreach (RelationalObject relatedObject in relatedObjects)
                                {
                                    // If a UID appears more than once, the first object is kept.
                                    // Dictionary.Add would throw on a repeated key.
                                    if (!preReadObjects.ContainsKey(relatedObject.UID))
                                    {
                                        preReadObjects.Add(relatedObject.UID, relatedObject);
                                    }
                                }
                            }
                        }

                        foreach (RelationData data in relationDataObjects.ConvertToRelationData())
                        {
                            if (data != null)
                            {
                                RelationalObject item;
                                // A data row is linked to a pre-read child only when its child UID
                                // is non-null and was found. Otherwise it is still added with its
                                // Relationship set, just without Child.
                                if (data.ChildUID() != null && 
                                    preReadObjects != null && 
                                    preReadObjects.TryGetValue(data.ChildUID().Value, out item))
                                {
                                    data.Relationship = relation;
                                    data.Child = item;
                                    relationDatas.Add(data);
                                }
                                else
                                {
                                    data.Relationship = relation;
                                    relationDatas.Add(data);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(via: this, errorCode: 10021, e: ex);
            }
            return relationDatas;
        }

        /// <summary>
        /// Queries data records of a given relationship session for a given relationship
        /// owner/child.
        /// </summary>
        /// <param name="child">
        /// Relationship child object that could also be a complex object or URL object
        /// to search for.
        /// </param>
        /// <param name="relation">Relationship session to use for search process.</param>
        /// <returns>Returns all found relationship data objects.</returns>
        public virtual CYVIVEXClassList<RelationData> ReverseRelationDataObjects(RelationalObject child, Relationship relation)
        {
            #region Initial Assertions
            // Same checks as RelationDataObjects, reusing the same assertion codes for the child
            // and the relation.
            if (child == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10017, this);
                return new CYVIVEXClassList<RelationData>();
            }

            if (relation == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10018, this);
                return new CYVIVEXClassList<RelationData>();
            }
            #endregion

            CYVIVEXClassList<RelationData> relationDatas = new CYVIVEXClassList<RelationData>();

            try
            {
                MetaClass dataClass = relation.DataMetaClass;
                string rightCol = CreateColumnName(SystemStrings.ATT_RELATIONDATA_RIGHT_UID);

                // If the relation has no data meta class or the right UID column name is empty,
                // the method returns the empty list.
                if (dataClass != null && rightCol.Length > 0)
                {
                    DBColumnDescriptor[] vars = new DBColumnDescriptor[2];
                    vars[0] = GetDeleteInfoColumnDescriptor(); // get only non-deleted objects
                    // The mirror of RelationDataObjects: data rows are matched on the right UID
                    // column against the child's UID.
                    vars[1] = new DBColumnDescriptor(rightCol, child.UID, DbType.Guid);

                    SQLStatement statement =
                        SQLStatement.CreateSelectStatement(
                            this.ViewNameManager.CreateName(dataClass),
                            null,
                            SQLStatement.CreateWherePart(vars));

                    DbCommand command = SqlProvider.BuildSelectCommand(statement, vars);
                    CYVIVEXClassList<BaseClass> relationDataObjects = ExecReaderAndCreateObjects(dataClass, command);
                    if (relationDataObjects.Count > 0)
                    {
                        // The same six-type exclusion applies, but to the left target type. Owners
                        // are then pre-read with one ReverseRelatedObjects call.
                        bool preReadTargets = false;
                        MetaClass leftTargetMetaClass = relation.TargetTypeLeft;
                        if (leftTargetMetaClass != null)
                        {
                            preReadTargets =
                                (leftTargetMetaClass.ClassType != MetaClassTypes.GLOBAL_BASE) &&
                                (leftTargetMetaClass.ClassType != MetaClassTypes.GLOBAL_CO_REFATT) &&
                                (leftTargetMetaClass.ClassType != MetaClassTypes.GLOBAL_DMS) &&
                                (leftTargetMetaClass.ClassType != MetaClassTypes.GLOBAL_CONTENT) &&
                                (leftTargetMetaClass.ClassType != MetaClassTypes.GLOBAL_RELATION_DATA) &&
                                (leftTargetMetaClass.ClassType != MetaClassTypes.GLOBAL_URLOBJECT);
                        }
                        Dictionary<Guid, RelationalObject> preReadObjects = null;
                        if (preReadTargets)
                        {
                            preReadObjects = new Dictionary<Guid, RelationalObject>();

                            CYVIVEXClassList<RelationalObject> relatedObjects = ReverseRelatedObjects(relation, child);
                            if (relatedObjects != null)
                            {
                                foreach (RelationalObject relatedObject in relatedObjects)
                                {
                                    if (!preReadObjects.ContainsKey(relatedObject.UID))
                                    {
                                        preReadObjects.Add(relatedObject.UID, relatedObject);
                                    }
                                }
                            }
                        }

                        foreach (RelationData data in relationDataObjects.ConvertToRelationData())
                        {
                            if (data != null)
                            {
                                RelationalObject item;
                                // A row gets its Owner only when its owner UID is non-null and was
                                // pre-read. Either way it is added with its Relationship set.
                                if (data.OwnerUID() != null && 
                                    preReadObjects != null && 
                                    preReadObjects.TryGetValue(data.OwnerUID().Value, out item))
                                {
                                    data.Relationship = relation;
                                    data.Owner = item;
                                    relationDatas.Add(data);
                                }
                                else
                                {
                                    data.Relationship = relation;
                                    relationDatas.Add(data);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(via: this, errorCode: 10021, e: ex);
            }
            return relationDatas;
        }
        /// <summary>
        /// Loads the relationship for a giwen relationship data object
        /// </summary>
        /// <param name="relationDataObject">Relationship data object for fetching the associated relationship</param>
        /// <returns>Returns the loaded relationship from given relationship data object</returns>
        public virtual Relationship Relation(RelationData relationDataObject)
        {
            #region Initial Assertions
            // Both checks share one assertion code. A null data object and one without a meta
            // class both return null.
            if (relationDataObject == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10025, this);
                return null;
            }

            if (relationDataObject.MetaClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10025, this);
                return null;
            }
            #endregion

            try
            {
                // The session column is compared with the UID of the data object's meta class, not
                // with the data object's own UID. So the match is by the class used for the
                // relation data.
                MetaClass mClass = relationDataObject.MetaClass;
                string sessionCol = CreateColumnName(SystemStrings.ATT_RELATIONDATA_RELATION_SESSION);
                MetaClass mClassRelationship = Environment.GetSystemMetaClass(SystemObjects.MC_RELATIONSHIP);

                // If the relationship meta class or the session column is missing, the method
                // falls through and returns null.
                if (mClassRelationship != null && sessionCol.Length > 0)
                {
                    DBColumnDescriptor[] whereVars = new DBColumnDescriptor[2];
                    whereVars[0] = GetDeleteInfoColumnDescriptor(); // get only non-deleted objects
                    whereVars[1] = new DBColumnDescriptor(sessionCol, mClass.UID, DbType.Guid);

                    SQLStatement statement =
                        SQLStatement.CreateSelectStatement(
                            this.ViewNameManager.CreateName(mClassRelationship),
                            null,
                            SQLStatement.CreateWherePart(whereVars));

                    DbCommand command = SqlProvider.BuildSelectCommand(statement, whereVars);
                    CYVIVEXClassList<BaseClass> po = ExecReaderAndCreateObjects(mClassRelationship, command);
                    // Only the first row is used. No ORDER BY is given, so if several
                    // relationships match, which one is chosen depends on the database's row
                    // order.
                    if (po.Count > 0 && po[0] is Relationship)
                    {
                        return (Relationship)po[0];
                    }
                    else
                        return null;
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(via: this, errorCode: 10104, e: ex);
            }
            return null;
        }

        public virtual ContentClass ContentObject(Guid id)
        {
            try
            {
                // first try to find MetaClass via UID
                MetaClass mClass = FindMetaClassForUID(id);
                // If FindMetaClassForUID finds no concrete class, MC_BASICCONTENT is used, so
                // GetBaseObject reads from the basic content view.
                if (mClass == null)
                {
                    mClass = Environment.GetSystemMetaClass(SystemObjects.MC_BASICCONTENT);
                }

                if (mClass != null)
                {
                    BaseClass po = GetBaseObject(mClass, id);
                    // A found object that is not a ContentClass gives null instead of a failed
                    // cast.
                    if (po != null && po is ContentClass)
                    {
                        return (ContentClass)po;
                    }
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(via: this, errorCode: 10012, e: ex);
            }

            return null;
        }

        protected virtual MetaClass FindMetaClassForUID(Guid uid)
        {
            // Search order: first the environment's system objects, then the BASICCONTENT,
            // SYSTEMOBJ, RELATION_DATA and ATTRIBUTEWITHVALUE views, and last each scanned meta
            // class. The first hit wins. Every step after the system objects is a database query.
            SystemObjects systemObject = Environment.GetSystemObjectID(uid);
            if (systemObject != SystemObjects.INVALID)
            {
                BaseClass sysObj;
                if (Environment.TryGetSystemObject(systemObject, out sysObj))
                {
                    if (sysObj is MetaClass)
                    {
                        return sysObj as MetaClass;
                    }
                }
            }

            MetaClass mClass = FetchMetaClassForObjectUID(uid, SystemObjects.MC_BASICCONTENT);
            if (mClass != null)
            {
                return mClass;
            }
            mClass = FetchMetaClassForObjectUID(uid, SystemObjects.MC_SYSTEMOBJ);
            if (mClass != null)
            {
                return mClass;
            }
            mClass = FetchMetaClassForObjectUID(uid, SystemObjects.MC_RELATION_DATA);
            if (mClass != null)
            {
                return mClass;
            }
            mClass = FetchMetaClassForObjectUID(uid, SystemObjects.MC_ATTRIBUTEWITHVALUE);
            if (mClass != null)
            {
                return mClass;
            }
            // The final fallback queries every meta class from MetaClasses(UNDEFINED, null),
            // skipping relation-data classes. A UID found nowhere costs one query per scanned
            // class, plus the earlier lookups.
            foreach (MetaClass currMClass in MetaClasses(MetaClassTypes.UNDEFINED, null))
            {
                if (currMClass.ClassType != MetaClassTypes.GLOBAL_RELATION_DATA)
                {
                    mClass = FetchMetaClassForObjectUID(uid, currMClass);
                    if (mClass != null)
                    {
                        return mClass;
                    }
                }
            }
            return null;
        }

        public virtual BaseClass SystemObject(Guid id)
        {
            try
            {
                // Only the system object view is queried in the database. Meta properties and meta
                // classes are taken from the pool alone.
                MetaClass mClass = FetchMetaClassForObjectUID(id, SystemObjects.MC_SYSTEMOBJ);
                if (mClass != null)
                {
                    BaseClass po = GetBaseObject(mClass, id);
                    return po;
                }
                mClass = Environment.GetSystemMetaClass(SystemObjects.MC_METAPROPERTY);
                bool outdated;
                if (mClass != null)
                {
                    BaseClass po = null;
                    // The outdated flag is not consulted, so a pool hit is returned as it is.
                    if (TryGetItemFromPool(mClass, id, out po, out outdated))
                    {
                        return po;
                    }
                }
                mClass = Environment.GetSystemMetaClass(SystemObjects.MC_METACLASS);
                if (mClass != null)
                {
                    BaseClass po = null;
                    if (TryGetItemFromPool(mClass, id, out po, out outdated))
                    {
                        return po;
                    }
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(via: this, errorCode: 10025, e: ex);
            }

            return null;
        }

        protected virtual MetaClass FetchMetaClassForObjectUID(Guid uid, SystemObjects sysObject)
        {
            // Returns null without querying when there is no environment or the system meta class
            // is not registered.
            if (this.Environment != null)
            {
                MetaClass mClass = this.Environment.GetSystemMetaClass(sysObject);
                if (mClass != null)
                {
                    return FetchMetaClassForObjectUID(uid, mClass);
                }
            }
            return null;
        }

        protected virtual MetaClass FetchMetaClassForObjectUID(Guid uid, MetaClass metaClass)
        {
            #region Assertion
            // An empty UID is asserted and gives null before any query is built.
            if (uid == Guid.Empty)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10023, this);
                return null;
            }
            #endregion

            MetaClass matchingMClass = null;
            try
            {
                if (metaClass != null)
                {
                    DBColumnDescriptor[] whereValues = new DBColumnDescriptor[2];
                    whereValues[0] = GetDeleteInfoColumnDescriptor(); // get only non-deleted objects
                    whereValues[1] = new DBColumnDescriptor(this.ColumnNameManager.IDName, uid, DbType.Guid);
                    // Only the ID and meta ID columns are selected. The meta ID is the object's
                    // concrete meta class, which MetaClass(Guid) then resolves from system objects
                    // or the meta class view.
                    string[] selectFields = new[] { this.ColumnNameManager.IDName, this.ColumnNameManager.MetaIDName };

                    SQLStatement statement =
                        SQLStatement.CreateSelectStatement(
                            this.ViewNameManager.CreateName(metaClass),
                            SQLStatement.CreateSelectPart(selectFields),
                            SQLStatement.CreateWherePart(whereValues));

                    DbCommand command = SqlProvider.BuildSelectCommand(statement, whereValues);
                    using (IDataReader reader = SqlProvider.ExecuteReader(command))
                    {
                        // The loop stops at the first row whose IDs can be read and whose meta
                        // class resolves. Rows where GetIDFromRecord fails, or whose meta class
                        // resolves to null, move on to the next row.
                        while (reader.Read() && matchingMClass == null)
                        {
                            Guid id;
                            Guid metaClassId;
                            if (GetIDFromRecord(reader, out id, out metaClassId))
                            {
                                matchingMClass = MetaClass(metaClassId);
                            }
                        }

                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Query errors are logged, and whatever was matched before the error is returned,
                // which is usually null.
                CYVIVEXKernel.LogException(via: this, errorCode: 10012, e: ex);
            }
            return matchingMClass;
        }

        public virtual BaseClass ConvertToValidContent(BaseClass invalidObject)
        {
            #region Assertion
            if (invalidObject == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10027, this);
                return null;
            }
            if (invalidObject.MetaClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10029, this);
                return null;
            }
            // Deleted objects are rejected with their own assertion code, after the null and meta
            // class checks.
            if (invalidObject.IsDeleted)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10028, this);
                return null;
            }
            #endregion

            // An object that already holds valid content is returned unchanged.
            if (invalidObject.ValidContent)
            {
                return invalidObject;
            }
            BaseClass baseObj = null;
            // A new instance is rebuilt from its meta class with the same UID. A stored instance
            // is re-read through GetBaseObject, which may return a pooled or reloaded object.
            if (invalidObject.IsNewInstance)
            {
                baseObj = invalidObject.MetaClass.CreateNewInstance();
                baseObj.UID = invalidObject.UID;
            }
            else
            {
                baseObj = GetBaseObject(invalidObject.MetaClass, invalidObject.UID);
            }
            if (baseObj != null)
            {
                // Only unsaved property values are copied across. The result of TrySetValue is not
                // checked, so a value that cannot be set is not carried over.
                foreach (BaseProperty invProp in invalidObject.Properties.UnsavedProperties())
                {
                    baseObj.TrySetValue(invProp.Name, invProp.GetValue());
                }
            }
            // Returns null when no object could be obtained or the rebuilt object is still not
            // valid content.
            if (baseObj != null && baseObj.ValidContent)
            {
                return baseObj;
            }
            return null;
        }
        
        /// <summary>
        /// Results come from GetBaseObjects, so the language records are re-read into the pool
        /// before they are converted. Errors are logged and give an empty list.
        /// </summary>
        public virtual CYVIVEXClassList<Language> Languages()
        {
            try
            {
                var languages = this.GetBaseObjects(this.Environment.GetSystemMetaClass(SystemObjects.MC_LANGUAGE));
                languages = this.GetBaseObjects(CYVIVEX.Kernel.Language.SystemMetaClass(this.Environment));
                return languages.ConvertToLangugages();
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(errorCode: 10013, via: this, e: ex);
            }

            return new CYVIVEXClassList<Language>();
        }

        public virtual CYVIVEXClassList<SelectiveList> SelectiveLists()
        {
            try
            {
                // Reads through GetBaseObjects and refreshes the pool. InitializeCYVIVEXSystem
                // calls this after the pool and references are initialized and ignores the
                // returned list.
                CYVIVEXClassList<BaseClass> po = GetBaseObjects(CYVIVEX.Kernel.SelectiveList.SystemMetaClass(this.Environment));
                return po.ConvertToSelectiveLists();
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(errorCode: 10020, via: this, e: ex);
            }

            return new CYVIVEXClassList<SelectiveList>();
        }

        public virtual int EvaluateRecordCount(Query query)
        {
            // A result of -1 means there is no count: the command could not be built, the reader
            // returned no row, or an exception was logged.
            int result = -1;

            try
            {
                // Passing true makes the select part COUNT(*), so the first column of the single
                // result row is the number of matching rows.
                DbCommand command = BuildDBommandForQuery(query, true);
                if (command != null)
                {
                    using (IDataReader reader = SqlProvider.ExecuteReader(command))
                    {
                        if (reader.Read())
                        {
                            result = reader.GetInt32(0);
                        }

                        reader.Close();
                    }
                }
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(via: this,
                    errorCode: 10026, e: e);
            }

            return result;
        }

        public virtual CYVIVEXClassList<BaseClass> ExecuteContentQuery(Query query)
        {
            // A null query or a command that cannot be built gives an empty list. Unlike
            // EvaluateRecordCount, exceptions while executing the command are not caught here.
            if (query != null)
            {
                DbCommand command = BuildDBommandForQuery(query, false);
                if (command != null)
                {
                    // Objects are created as the query's FilterClass, which is also the class
                    // whose view the statement reads.
                    return ExecReaderAndCreateObjects(query.FilterClass, command);
                }
            }

            return new CYVIVEXClassList<BaseClass>();
        }

        private bool CreateSQLCommandForQuery(Query query, SQLStatement select, out SQLStatement statement, out DBColumnDescriptor[] colDescriptors)
        {
            try
            {
                // The WHERE clause is built as the search grouping followed by AND and the
                // delete-info grouping. Every descriptor that needs a bound value is collected
                // into sqlDescriptors so the command can bind them.
                MetaClass filterClass = query.FilterClass;
                List<DBColumnDescriptor> sqlDescriptors = new List<DBColumnDescriptor>();

                if (filterClass != null)
                {
                    SQLLogicalGrouping andOnly = new SQLLogicalGrouping();

                    SQLLogicalGrouping searchGrouping = new SQLLogicalGrouping();
                    // Each operator is taken from the descriptor being added, not the previous
                    // one, so the first descriptor's LogicalOperator is never used. For example,
                    // A(AND), B(OR), C(AND) give A OR B AND C.
                    foreach (IQueryPropertyDescriptor propertySearchDescriptor in query.PropertySearchDescritors())
                    {
                        // Descriptors that convert to null are skipped entirely and add no
                        // operator.
                        DBColumnDescriptor queryColumn = QueryPropertyToColumnDescriptorConverter.ConvertToColumnDescriptor(propertySearchDescriptor);
                        if (queryColumn != null)
                        {
                            if (searchGrouping.Items.Length != 0)
                            {
                                searchGrouping.AddItem(new SQLOperator(propertySearchDescriptor.LogicalOperator));
                            }

                            if (queryColumn is SingleJoinColumnDescriptor)
                            {
                                SQLStatement singleJoinPreStatement;
                                DBColumnDescriptor[] singleJoinColDescriptors;
                                string compareProperty = ((SingleJoinColumnDescriptor)queryColumn).ComparePropertyName;
                                // The nested query is built recursively, with the compare property
                                // as its select part. Its parameters are merged into this level's
                                // list, so one command binds both levels.
                                if (CreateSQLCommandForQuery(((SingleJoinColumnDescriptor)queryColumn).Query, new SQLOperator(compareProperty), out singleJoinPreStatement, out singleJoinColDescriptors))
                                {
                                    sqlDescriptors.AddRange(singleJoinColDescriptors);
                                    searchGrouping.AddItem(new SQLSingleJoinStruct((SingleJoinColumnDescriptor)queryColumn, singleJoinPreStatement));
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                sqlDescriptors.Add(queryColumn);
                                searchGrouping.AddItem(new SQLStruct(queryColumn));
                            }
                        }
                    }
                    // A search grouping that renders to an empty string is left out, so a query
                    // without usable descriptors filters only on the delete info.
                    if (searchGrouping.ToString().Length > 0)
                        andOnly.AddItem(searchGrouping);

                    DBColumnDescriptor deleteProperty = GetDeleteInfoColumnDescriptor();
                    SQLLogicalGrouping metaClassOnly = new SQLLogicalGrouping();
                    // If GetDeleteInfoColumnDescriptor returns null, no delete condition and no
                    // extra parameter are added.
                    if (deleteProperty != null)
                    {
                        metaClassOnly.AddItem(new SQLStruct(deleteProperty));
                        sqlDescriptors.Add(deleteProperty);
                    }
                    if (deleteProperty != null)
                    {
                        // AND is inserted only when a search grouping was added before. For
                        // example, "(search) AND (delete)" or just "(delete)".
                        if (andOnly.ToString().Length > 0) andOnly.AddItem(new SQLOperator("AND"));
                        andOnly.AddItem(metaClassOnly);
                    }

                    // The statement reads from the filter class's view. The select part is
                    // COUNT(*) for counts, or null for the default full selection.
                    statement = SQLStatement.CreateSelectStatement(ViewNameManager.CreateName(filterClass), select, andOnly);
                    colDescriptors = sqlDescriptors.ToArray();
                    return true;
                }
            }
            catch (Exception)
            {
            }
            
            // Reached when FilterClass is null or any exception occurred above. The exception is
            // not logged, and both out values are null.
            statement = null;
            colDescriptors = null;
            return false;
        }

        private DbCommand BuildDBommandForQuery(Query query, bool selectCountStatement)
        {
            SQLStatement sql;
            DBColumnDescriptor[] colDescriptors;

            SQLStatement select = null;
            // The COUNT(*) operator replaces the select list. Without it, select stays null and
            // the default selection is used.
            if (selectCountStatement)
            {
                select = new SQLOperator("COUNT(*)");
            }

            if (CreateSQLCommandForQuery(query, select, out sql, out colDescriptors))
            {
                // Binds the descriptors collected by CreateSQLCommandForQuery, including those
                // from nested single-join queries.
                return SqlProvider.BuildSelectCommand(sql, colDescriptors);
            }

            return null;
        }

        public virtual CustomizingClass GetHighestCustomizing(int versionMajor)
        {
            // A minor version of -1 lets GetHighestCustomizing match any minor version for the
            // given major.
            return GetHighestCustomizing(versionMajor, -1);
        }

        public virtual CustomizingClass GetHighestCustomizing(int versionMajor, int versionMinor)
        {
            try
            {
                MetaClass mCustomizingClass = CYVIVEX.Kernel.CustomizingClass.SystemMetaClass(this.Environment);
                if (mCustomizingClass != null)
                {
                    string majorCol = CreateColumnName(SystemStrings.ATT_CUSTOMIZING_VERSIONMAJOR);
                    string minorCol = CreateColumnName(SystemStrings.ATT_CUSTOMIZING_VERSIONMINOR);
                    string intVerCol = CreateColumnName(SystemStrings.ATT_CUSTOMIZING_INTERNALVERSION);

                    DBColumnDescriptor[] whereVars = null;
                    // A negative minor version drops the minor filter, so only the major version
                    // and delete info constrain the rows.
                    if (versionMinor < 0)
                    {
                        whereVars = new DBColumnDescriptor[]
                        {
                            GetDeleteInfoColumnDescriptor(),
                            new DBColumnDescriptor(majorCol, versionMajor, DbType.Int32),
                        };
                    }
                    else
                    {
                        whereVars = new DBColumnDescriptor[]
                        {
                            GetDeleteInfoColumnDescriptor(),
                            new DBColumnDescriptor(majorCol, versionMajor, DbType.Int32),
                            new DBColumnDescriptor(minorCol, versionMinor, DbType.Int32),
                        };
                    }

                    // Rows are ordered by minor version, then internal version, with the flag
                    // false, and the first row is returned. So this ordering decides which
                    // customizing counts as the highest.
                    DBColumnDescriptor[] orderVars = new DBColumnDescriptor[]
                    {
                        new DBColumnDescriptor(minorCol, 0, DbType.Int32),
                        new DBColumnDescriptor(intVerCol, 0, DbType.Int32),
                    };

                    SQLStatement statement =
                        SQLStatement.CreateSelectStatement(
                            this.ViewNameManager.CreateName(mCustomizingClass),
                            null,
                            SQLStatement.CreateWherePart(whereVars),
                            SQLStatement.CreateOrderByPart(orderVars, false));

                    DbCommand command = SqlProvider.BuildSelectCommand(statement, whereVars);
                    CYVIVEXClassList<BaseClass> po = ExecReaderAndCreateObjects(mCustomizingClass, command);
                    // Returns null when nothing matches or the first row is not a
                    // CustomizingClass.
                    if (po.Count > 0 && po[0] is CustomizingClass)
                    {
                        return (CustomizingClass)po[0];
                    }
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(via: this, errorCode: 10105, e: ex);
            }
            return null;
        }

        public PropertyValueChangeLog GetLastChangeLog(BaseClass contentObject, string propertyName)
        {
            //
            // Get current Property
            //
            BaseProperty property = null;
            // Returns null when the object has no property with this name. contentObject itself is
            // dereferenced without a null check.
            if (contentObject.TryGetProperty(propertyName, out property))
            {
                IPropertyChangeLogItem[] logItems = GetAllChangeLogs(contentObject, propertyName);
                // first is last elem due to ordering -> index = 0
                IPropertyChangeLogItem logItem = logItems?.FirstOrDefault();
                if (logItem != null)
                {
                    #region return value by property type
                    // The typed field read must match the property type. For example, an INTEGER
                    // property converts ValueInt into an int? change log.
                    if (property.MetaProperty.PropertyType == PropertyTypes.YESNO)
                    {
                        return ChangeLogManager.ConvertChangeLog<bool?>(logItem, logItem.ValueBool);
                    }
                    else if (property.MetaProperty.PropertyType == PropertyTypes.INTEGER)
                    {
                        return ChangeLogManager.ConvertChangeLog<int?>(logItem, logItem.ValueInt);
                    }
                    else if (property.MetaProperty.PropertyType == PropertyTypes.FLOAT)
                    {
                        return ChangeLogManager.ConvertChangeLog<double?>(logItem, logItem.ValueDouble);
                    }
                    else if
                        ((property.MetaProperty.PropertyType == PropertyTypes.ANNOTATION) ||
                        (property.MetaProperty.PropertyType == PropertyTypes.EXPRESSION) ||
                        (property.MetaProperty.PropertyType == PropertyTypes.STRING) ||
                        (property.MetaProperty.PropertyType == PropertyTypes.COLORREF_CODE) ||
                        (property.MetaProperty.PropertyType == PropertyTypes.TIME) ||
                        (property.MetaProperty.PropertyType == PropertyTypes.XML))
                    {
                        // All text-like types (annotation, expression, string, color code, time
                        // and XML) read ValueStr.
                        return ChangeLogManager.ConvertChangeLog<string>(logItem, logItem.ValueStr);
                    }
                    else if (property.MetaProperty.PropertyType == PropertyTypes.DATE)
                    {
                        return ChangeLogManager.ConvertChangeLog<DateTime?>(logItem, logItem.ValueDateTime);
                    }
                    else if (property.MetaProperty.PropertyType == PropertyTypes.GEODATA)
                    {
                        // No implementation required
                    }
                    else if (property.MetaProperty.PropertyType == PropertyTypes.REFERENCE)
                    {
                        // REFERENCE values are read from ValueGuid. GEODATA, CONTENT_OBJECT,
                        // PASSWORD and any type not listed fall through, and the method returns
                        // null.
                        return ChangeLogManager.ConvertChangeLog<Guid?>(logItem, logItem.ValueGuid);
                    }
                    else if (property.MetaProperty.PropertyType == PropertyTypes.CONTENT_OBJECT ||
                        property.MetaProperty.PropertyType == PropertyTypes.PASSWORD)
                    {
                        // No implementation required
                    }
                    #endregion
                }
            }

            return null;
        }

        /// <summary>
        /// The 0th element contains the newest version of the contentclass
        /// </summary>
        /// <param name="contentObject"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public IPropertyChangeLogItem[] GetAllChangeLogs(BaseClass contentObject, string propertyName)
        {
            MetaProperty mProperty = null;
            // The meta property is looked up only when the object, its meta class and a non-empty
            // property name are all present.
            if (contentObject != null && contentObject.MetaClass != null && !string.IsNullOrEmpty(propertyName))
            {
                mProperty = contentObject.MetaClass.GetMetaProperty(propertyName);
            }

            // Needs a database manager and its changed-value logging manager. If either is null,
            // the method asserts and returns null.
            IDatabaseManager manager = SqlProvider.CreateDataBaseManager(true);
            if (manager != null)
            {
                IChangedValueLoggingManager logger = manager.ChangedValueLoggingManager(this);
                if (logger != null)
                {
                    var whereVars = new List<DBColumnDescriptor>();
                    // When contentObject is null, no filter is added, so the whole log table is
                    // selected. An empty property name keeps only the content ID filter.
                    if (contentObject != null)
                    {
                        whereVars.Add(new DBColumnDescriptor(logger.ContentIDColumnName, contentObject.UID, DbType.Guid));
                        if (!String.IsNullOrEmpty(propertyName))
                        {
                            whereVars.Add(new DBColumnDescriptor(logger.PropertyNameColumnName, propertyName, DbType.String));
                        }
                    }

                    // Ordered on the version column with the flag false. GetLastChangeLog relies
                    // on this order because it takes element 0 as the latest entry.
                    DBColumnDescriptor[] orderVars = new DBColumnDescriptor[]
                    {
                        new DBColumnDescriptor(logger.VersionColumnName, 0, DbType.Int32),
                    };

                    // The order of these columns is a positional contract with
                    // ReadChangeLogs(DbCommand). Ordinals 0-3 are ID, name, index and version; 4
                    // is the timestamp; 5 is the update session; 6-7 are validation; and 8-14 are
                    // the String, Xml, Int32, Double, Guid, DateTime and Boolean value columns.
                    string[] selectFields = new[]
                    {
                        // Key
                        "ID",
                        "PR_NAME",
                        logger.PropertyIndexColumnName,
                        logger.VersionColumnName,
                        
                        // TimeStamp
                        logger.TSColumnName,

                        // Update-Session
                        logger.UpdateSessionColumnName,

                        // Validation
                        logger.ValidationTSColumnName,
                        logger.ValidationLoginColumnName,

                        // Values
                        SandboxSQLDataManagerV252.BuildSandboxValueColumnName(this, DbType.String),
                        SandboxSQLDataManagerV252.BuildSandboxValueColumnName(this, DbType.Xml),
                        SandboxSQLDataManagerV252.BuildSandboxValueColumnName(this, DbType.Int32),
                        SandboxSQLDataManagerV252.BuildSandboxValueColumnName(this, DbType.Double),
                        SandboxSQLDataManagerV252.BuildSandboxValueColumnName(this, DbType.Guid),
                        SandboxSQLDataManagerV252.BuildSandboxValueColumnName(this, DbType.DateTime),
                        SandboxSQLDataManagerV252.BuildSandboxValueColumnName(this, DbType.Boolean),
                    };

                    SQLStatement statement =
                        SQLStatement.CreateSelectStatement(
                            logger.LogChangeTableName,
                            SQLStatement.CreateSelectPart(selectFields),
                            SQLStatement.CreateWherePart(whereVars.ToArray()),
                            SQLStatement.CreateOrderByPart(orderVars, false));

                    DbCommand command = SqlProvider.BuildSelectCommand(statement, whereVars.ToArray());

                    // Exceptions from the reader are not caught here and reach the caller.
                    return ReadChangeLogs(command);
                }
            }
            CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10032, this);
            return null;
        }

        protected IPropertyChangeLogItem[] ReadChangeLogs(DbCommand command)
        {
            List<IPropertyChangeLogItem> changeLogs = new List<IPropertyChangeLogItem>();

            using (IDataReader reader = SqlProvider.ExecuteReader(command))
            {
                while (reader.Read())
                {
                    // Ordinals 0 to 5 are read without null checks, so those columns must be
                    // non-null in every row.
                    ChangeLogItem logItem = new ChangeLogItem
                    {
                        UID = reader.GetGuid(0),
                        PropertyName = reader.GetString(1),
                        Index = reader.GetInt32(2),
                        Version = reader.GetInt32(3),
                        Timestamp = reader.GetDateTime(4),
                        UpdateSession = reader.GetGuid(5),
                    };

                    // The validation timestamp and login are optional. A NULL leaves the item's
                    // default value.
                    if (!reader.IsDBNull(6))
                    {
                        logItem.ValidationTimeStamp = reader.GetDateTime(6);
                    }

                    if (!reader.IsDBNull(7))
                    {
                        logItem.ValidationLogin = reader.GetGuid(7);
                    }

                    // Values
                    if (!reader.IsDBNull(8))
                    {
                        logItem.ValueStr = reader.GetString(8);
                    }

                    if (!reader.IsDBNull(9))
                    {
                        logItem.ValueXML = reader.GetString(9);
                    }

                    if (!reader.IsDBNull(10))
                    {
                        logItem.ValueInt = reader.GetInt32(10);
                    }

                    if (!reader.IsDBNull(11))
                    {
                        logItem.ValueDouble = reader.GetDouble(11);
                    }

                    if (!reader.IsDBNull(12))
                    {
                        logItem.ValueGuid = reader.GetGuid(12);
                    }

                    if (!reader.IsDBNull(13))
                    {
                        logItem.ValueDateTime = reader.GetDateTime(13);
                    }

                    if (!reader.IsDBNull(14))
                    {
                        logItem.ValueBool = reader.GetBoolean(14);
                    }

                    // Only the value columns that are non-null are filled. A row normally carries
                    // its value in the one column that matches the property type.
                    changeLogs.Add(logItem);
                }
            }

            return changeLogs.ToArray();
        }

        protected PropertyValueChangeLog[] ReadChangeLogs(DbCommand command, BaseClass contentObject, MetaProperty mProperty)
        {
            try
            {
                List<PropertyValueChangeLog> logList = new List<PropertyValueChangeLog>();
                // Dispatches on the property type to the generic reader. Multi-language strings
                // and geodata are wrapped into their own change-log types.
                switch (mProperty.PropertyType)
                {
                    case PropertyTypes.YESNO:
                        logList.AddRange(ReadChangeLogs<bool>(command));
                        break;
                    case PropertyTypes.ANNOTATION:
                    case PropertyTypes.EXPRESSION:
                    case PropertyTypes.XML:
                    case PropertyTypes.TIME:
                    case PropertyTypes.COLORREF_CODE:
                    case PropertyTypes.PASSWORD:
                        PropertyValueChangeLog[] strChange = ReadChangeLogs<string>(command);
                        // Each plain string log is wrapped into a MultiLanguageChangeLog.
                        // Otherwise the string logs are added as they are.
                        if (mProperty.MultiLanguage)
                        {
                            foreach (PropertyValueChangeLog stringLog in strChange)
                            {
                                MultiLanguageChangeLog mlLog = new MultiLanguageChangeLog();
                                mlLog.InitWithStringChangeLogs((PropertyValueChangeLog<string>)stringLog);
                                logList.Add(mlLog);
                            }
                        }
                        else
                        {
                            logList.AddRange(strChange);
                        }
                        break;
                    case PropertyTypes.INTEGER:
                        logList.AddRange(ReadChangeLogs<int>(command));
                        break;
                    case PropertyTypes.FLOAT:
                        logList.AddRange(ReadChangeLogs<double>(command));
                        break;
                    case PropertyTypes.DATE:
                        logList.AddRange(ReadChangeLogs<DateTime>(command));
                        break;
                    case PropertyTypes.REFERENCE:
                        logList.AddRange(ReadChangeLogs<Guid>(command));
                        break;
                    case PropertyTypes.GEODATA:
                        // Geodata logs are chained while they are wrapped. The common loop below
                        // then sets Successor again to the same previous element.
                        PropertyValueChangeLog[] dblChanges = ReadChangeLogs<double>(command);
                        GeoDataChangeLog tail = null;
                        foreach (var dblChange in dblChanges)
                        {
                            GeoDataChangeLog gChange = new GeoDataChangeLog();
                            gChange.InitWithDoubleChangeLogs((PropertyValueChangeLog<double>)dblChange);
                            gChange.Successor = tail;
                            tail = gChange;
                            logList.Add(gChange);
                        }
                        break;
                    case PropertyTypes.MULTI_REF:
                    case PropertyTypes.BINARY:
                    case PropertyTypes.CONTENT_OBJECT:
                    // STRING, MULTI_REF, BINARY, CONTENT_OBJECT and unlisted types add nothing.
                    // With an empty list, the method returns null.
                    case PropertyTypes.STRING:
                        break;
                    default:
                        break;
                }

                // An empty list gives null, not an empty array.
                if (logList.Count > 0)
                {
                    BaseProperty valueProperty = null;
                    // If the object lacks the property, OriginProperty is null on every log.
                    if (!contentObject.TryGetProperty(mProperty.Name, out valueProperty))
                    {
                        valueProperty = null;
                    }
                    PropertyValueChangeLog successor = null;
                    // Successor points to the previous element in read order. For example, logs
                    // L0, L1 and L2 get Successor null, L0 and L1.
                    foreach (var log in logList)
                    {
                        log.Successor = successor;
                        log.OriginProperty = valueProperty;
                        successor = log;
                    }
                    return logList.ToArray();
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including a null mProperty or contentObject, are logged, and null is
                // returned.
                CYVIVEXKernel.LogException(via: this, errorCode: 10026, e: ex);
            }
            return null;
        }

        protected PropertyValueChangeLog<T>[] ReadChangeLogs<T>(DbCommand command)
        {
            try
            {
                List<PropertyValueChangeLog<T>> vcLogList = new List<PropertyValueChangeLog<T>>();
                using (IDataReader reader = SqlProvider.ExecuteReader(command))
                {
                    PropertyValueChangeLog<T> log = null;
                    // Expects ordinals 0 index, 1 object version, 2 timestamp, 3 session, 4
                    // validation timestamp, 5 validation login and 6 value. The timestamp and
                    // session come from the first row of each version group.
                    while (reader.Read())
                    {
                        int objVersion = reader.GetInt32(1);
                        DateTime ts = reader.GetDateTime(2);
                        Guid sessId = reader.GetGuid(3);
                        if (log != null)
                        {
                            // A new log starts whenever the version differs from the current one,
                            // so rows must arrive grouped by version. Versions 3, 3, 4 produce two
                            // logs, the first holding two entries.
                            if (log.ObjectVersion != objVersion)
                            {
                                vcLogList.Add(log);
                                log = null;
                            }
                        }
                        if (log == null)
                        {
                            log = new PropertyValueChangeLog<T>();
                            log.ObjectVersion = objVersion;
                            log.TimeStamp = ts;
                            log.CyvivexSessionUID = sessId;
                        }
                        int index = reader.GetInt32(0);
                        if (!reader.IsDBNull(6))
                        {
                            object valObj = reader.GetValue(6);
                            // Values whose boxed type is not exactly T are skipped. For example, a
                            // boxed Int64 does not match when T is int.
                            if (valObj is T)
                            {
                                log.AddLogEntry((T)valObj, index);
                            }
                        }
                        // The validation fields are overwritten by each row that has them, so
                        // within one version the last non-null row wins.
                        if (!reader.IsDBNull(5))
                        {
                            log.ValidationLoginUID = reader.GetGuid(5);
                        }
                        if (!reader.IsDBNull(4))
                        {
                            log.ValidationTimestamp = reader.GetDateTime(4);
                        }
                    }
                    // The last group is flushed after the loop, because a group is only added when
                    // the next version starts.
                    if (log != null)
                    {
                        vcLogList.Add(log);
                    }

                    reader.Close();
                }
                return vcLogList.ToArray();
            }
            catch (Exception ex)
            {
                // Errors are logged, and null is returned instead of the logs collected so far.
                CYVIVEXKernel.LogException(via: this, errorCode: 10027, e: ex);
            }
            return null;
        }

        private PropertyValueChangeLog CreateLogInstance(PropertyTypes type, IDataReader reader)
        {
            return null;
        }

        #endregion

        /// <summary>
        /// Defines the filters used when scanning for meta classes
        /// </summary>
        private class MetaClassScanParameter
        {
            public MetaClassScanParameter()
            {
                // All scan flags default to false and Type to UNDEFINED, so a default instance
                // filters only deleted rows.
                Type = MetaClassTypes.UNDEFINED;
            }

            public bool ScanForType { get; set; }

            /// <summary>
            /// Used only when ScanForType is set and the value is nonzero once cast to uint.
            /// </summary>
            public MetaClassTypes Type { get; set; }

            public bool ScanForName { get; set; }

            /// <summary>
            /// Compared with LIKE when ScanForName is set.
            /// </summary>
            public string Name { get; set; }

            public bool ScanForInheritance { get; set; }

            /// <summary>
            /// Used only with ScanForInheritance. A null value still adds the inheritance column
            /// with a null Guid.
            /// </summary>
            public MetaClass Inheritance { get; set; }

            /// <summary>
            /// Adds the "ID IN (select meta ID)" sub-select on the meta class view.
            /// </summary>
            public bool OnlyTopLevelMetaClasses { get; set; }
        }
    }
}
