using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Data.Utility;
using CYVIVEX.Injection;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Kernel.ChangeLog;

namespace CYVIVEX.Data
{
    /// <summary>
    /// Full kernel factory: schema upkeep, metadata lookup, object creation and pooling, queries
    /// and settings.
    /// </summary>
    public interface IUBIKDataFactory : IDataFactory
    {
        IInstanceDataTransferManager GetInstanceDataTransferManager(string sourceDBName);

        /// <summary>
        /// Updates the the database structure.
        /// </summary>
        /// <param name="metaDefinitions">The (new) definition of the meta-data.</param>
        /// <returns>true, if the changes could be performed</returns>
        bool MaintainDataModel(IEnumerable<BaseClass> metaDefinitions);

        /// <summary>
        /// Gets the database version.
        /// </summary>
        /// <param name="moduleId">(optional) id del modulo from which to get the version</param>
        /// <returns>The current version of the ubikle-data-broker.dll or null if an error occured.</returns>
        Version GetDatabaseVersion(Guid moduleId, SqlConnection conn = null);

        /// <summary>
        /// Gets the database version for system kernel.
        /// </summary>
        /// <returns>The current version of the ubikle-data-broker.dll or null if an error occured.</returns>
        Version GetDatabaseVersion();

        /// <summary>
        /// Gets the name of the data base instances.
        /// </summary>
        /// <value>
        /// The name of the data base instances.
        /// </value>
        string[] GetDataBaseInstanceNames();

        /// <summary> 
        /// Creates an new BaseObject of a given name with name-mangling.
        /// Since DateTime objects are mapped to custom objects of CYVIVEX.Kernel.DateTime
        /// One can set a request for the plain object.
        /// </summary>
        /// <param name="metaClass">MetaClass of instance to be created</param>
        /// <param name="uid">(optional) Id of the instance to be created. If not provided, a new Id is created.</param>
        /// <returns>the new instance</returns>
        BaseClass CreateInstance(MetaClass metaClass, Guid? uid = null);

        /// <summary>
        /// Gets the type of the system (kernel only) associated with the meta schema information.
        /// </summary>
        /// <param name="metaClass">The MetaClass object to be instantiated.</param>
        /// <returns>See above</returns>
        Type GetSystemType(MetaClass metaClass);

        /// <summary>
        /// register a new instance
        /// </summary>
        /// <param name="baseObj">cyvivex object to be registered</param>
        void RegisterNewInstance(BaseClass baseObj);

        /// <summary>
        /// De registers the instance.
        /// </summary>
        /// <param name="baseObj">cyvivex object.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        void DeRegisterInstance(BaseClass baseObj, bool force = false);

        /// <summary>
        /// returns if the factory has read out all meta definitions from the database
        /// </summary>
        bool MetaClassesLoaded { get; }

        MetaClass MetaClass(Guid id);

        CYVIVEXClassList<MetaClass> MetaClasses();

        CYVIVEXClassList<MetaClass> MetaClasses(MetaClassTypes type);

        CYVIVEXClassList<MetaClass> MetaClasses(MetaClassTypes type, MetaClass inheritance);

        /// <summary>
        /// Delivers a list of meta classes with names like the filter.
        /// </summary>
        /// <param name="nameFilter">The filter.</param>
        /// <returns>list of meta classes</returns>
        CYVIVEXClassList<MetaClass> MetaClasses(string nameFilter);

        Reference Reference(Guid id);

        /// <summary>
        ///  returns a list of all references.
        /// </summary>
        /// <returns>CYVIVEXClassList of references</returns>
        CYVIVEXClassList<Reference> References();

        /// <summary>
        ///  returns a list of all selective lists.
        /// </summary>
        /// <returns>CYVIVEXClassList of selective lists</returns>
        CYVIVEXClassList<SelectiveList> SelectiveLists();

        CYVIVEXClassList<BaseClass> MetaClassDisplayData();

        CYVIVEXClassList<CYVIVEXAttribute> AttributesByOwner(RelationalObject owner);

        CYVIVEXClassList<CYVIVEXAttribute> AttributesByOwner(MetaClass atttributeMetaClass, RelationalObject[] owners);

        /// <summary>
        /// Gets the relation for the given id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        Relationship Relation(Guid id);


        /// <summary>
        /// Gets the relation for the given relation data.
        /// </summary>
        /// <param name="relationDataObject">The relation data object.</param>
        /// <returns></returns>
        Relationship Relation(RelationData relationDataObject);

        /// <summary>
        /// Delivers a list of relationships for the given meta class.
        /// </summary>
        /// <param name="mClass">the meta class.</param>
        /// <returns>A list of relationships.</returns>
        CYVIVEXClassList<Relationship> RelationsByMetaClass(MetaClass mClass);

        /// <summary>
        /// Delivers a list of relationships for the given meta class.
        /// </summary>
        /// <param name="mClass">the meta class.</param>
        /// <returns>A list of relationships.</returns>
        CYVIVEXClassList<Relationship> ReverseRelationsByMetaClass(MetaClass mClass);

        /// <summary>
        /// Gets the related objects.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="ownerObject">The owner object.</param>
        /// <returns></returns>
        CYVIVEXClassList<RelationalObject> RelatedObjects(Relationship relation,
            RelationalObject ownerObject);

        /// <summary>
        /// Gets the reverse related objects.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="childObject">The child object.</param>
        /// <returns></returns>
        CYVIVEXClassList<RelationalObject> ReverseRelatedObjects(Relationship relation,
            RelationalObject childObject);

        /// <summary>
        /// Gets the relation data objects.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="relation">The relation.</param>
        /// <returns></returns>
        CYVIVEXClassList<RelationData> RelationDataObjects(RelationalObject owner, Relationship relation);

        /// <summary>
        /// Gets the reverse relation data objects.
        /// </summary>
        /// <param name="childObject">The child object.</param>
        /// <param name="relationship">The relationship.</param>
        /// <returns></returns>
        CYVIVEXClassList<RelationData> ReverseRelationDataObjects(RelationalObject childObject, Relationship relationship);

        /// <summary>
        /// Gets a list of all available languages.
        /// </summary>
        /// <returns>The list of languages.</returns>
        CYVIVEXClassList<Language> Languages();

        /// <summary>
        /// Applies the languages. Called when Cyvivex was able to parse another language (very likely GB), so sortorder has to be applied.
        /// </summary>
        /// <param name="languages">The languages.</param>
        /// <returns></returns>
        bool ApplyLanguages(CYVIVEXClassList<Language> languages);

        /// <summary>
        /// Gets the content object.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        ContentClass ContentObject(Guid id);

        /// <summary>
        /// preferContent chooses the content object when an id could match more than one kind.
        /// </summary>
        ContentClass ContentObject(Guid id, bool preferContent);

        BaseClass SystemObject(Guid id);

        /// <summary>
        /// Saves the system setting.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        bool SaveSystemSetting(int key, string value);

        /// <summary>
        /// Loads the system setting.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        bool LoadSystemSetting(int key, out string value);

        /// <summary>
        /// Delivers the content data items that are part of a certain meta class
        /// </summary>
        /// <param name="mClass"></param>
        /// <returns></returns>
        CYVIVEXClassList<MetaClass> DerivedMetaClasses(MetaClass mClass);

        CYVIVEXClassList<MetaClass> DerivedMetaClasses(Guid metaClassId);

        /// <summary>
        /// Delivers the meta properties of a certain metaclass
        /// </summary>
        /// <param name="mClass"></param>
        /// <returns></returns>
        CYVIVEXClassList<MetaProperty> MetaPropertiesForMetaClass(MetaClass mClass);

        /// <summary>
        /// This function can be used by child-processes to ensure integrity of internal models if all models are updated
        /// </summary>
        /// <returns></returns>
        void PrepareSystemDefinitionInitialization();

        /// <summary>
        /// Initialize SystemSettings (load, adjust) like LanguagesManager (missing GB Language that has to be updated for correct sorting)
        /// </summary>
        /// <returns></returns>
        Task<bool> TryInitializeSystemDefinitions(EnvironmentParamter param);

        /// <summary>
        /// Will omit database-adaption and used for backup and restore of databases
        /// </summary>
        bool SkipDatabaseAdaptation { get; }

        /// <summary>
        /// Called when environment has been initialized to give the child classes the possibility to start additional services after it has been initialized
        /// </summary>
        void OnEnvironmentInitialized();

        string GetSystemRuntimeTypeName(MetaClass metaClass, ICyvivexModule module);

        CYVIVEXClassList<BaseClass> GetBaseObjects(MetaClass metaClass);

        /// <summary>
        /// preventInstancing returns objects without building new pooled instances.
        /// </summary>
        CYVIVEXClassList<BaseClass> GetBaseObjects(MetaClass metaClass, bool preventInstancing);

        BaseClass GetBaseObject(MetaClass metaClass, Guid id);

        CYVIVEXClassList<BaseClass> GetBaseObjects(MetaClass metaClass, IEnumerable<Guid> ids);

        BaseClass LoadBaseObjectFromDB(MetaClass metaClass, Guid id);

        CYVIVEXClassList<ContentClass> GetContentObjects(MetaClass metaClass, string name);

        /// <summary>
        /// Loads the properties that were not loaded with the object; false on failure.
        /// </summary>
        bool InitializeUnloadedProperties(BaseClass baseObj);

        CYVIVEXClassList<BaseClass> ExecuteContentQuery(Query query);

        /// <summary>
        /// Counts the matching records without loading them.
        /// </summary>
        int EvaluateRecordCount(Query query);

        /// <summary>
        /// Performs a cleanup of content copy items with no direct reference by a client (apllication)
        /// </summary>
        int ExecuteGarbageCollection(MetaClass mClass);

        /// <summary>
        /// Returns how many objects were disposed.
        /// </summary>
        int DisposeAllExpiredObjects();

        /// <summary>
        /// Delete level currently in use by the factory.
        /// </summary>
        int CurrentDeleteLevel { get; set; }

        CYVIVEXClassList<BaseClass> UnsavedItemsInPool();

        CYVIVEXClassList<BaseClass> UnsavedItemsInPool(MetaClass mClass);

        /// <summary>
        /// Number of pooled objects, keyed by metaclass id.
        /// </summary>
        Dictionary<Guid, int> PoolSize();

        /// <summary>
        /// Java queries need a special format, in order to query by date in java
        /// </summary>
        string DataBaseDateFormatString { get; set; }

        /// <summary>
        /// Filesystem path to cyvivex components, like database hosted BLOBs, etc.
        /// </summary>
        string FilePath { get; set; }

        BaseClass ConvertToValidContent(BaseClass invalidObject);

        /// <summary>
        /// Latest customizing within a major version, or within a major and minor version.
        /// </summary>
        CustomizingClass GetHighestCustomizing(int versionMajor);

        CustomizingClass GetHighestCustomizing(int versionMajor, int versionMinor);

        IPropertyChangeLogItem[] GetAllChangeLogs(BaseClass contentObject, string propertyName);

        /// <summary>
        /// Adds a tenant id to the set of tenants the factory accepts.
        /// </summary>
        void AddValidTenantUID(Guid tenantUID);

        void Terminate();

        bool CreateAllViews();

        bool DropAllViews();
    }

}
