/*
 * Builds detached, editable snapshots of relational objects and writes their edits back, records
 * the outcome of a data exchange, and works out which metaclasses and content an export has to
 * carry. A ContentAbstract keeps its own name-keyed property dictionary beside the origin object.
 * Setters record which names changed, and UpdateAndSaveOriginContent copies unsaved, allowed
 * properties onto the origin and saves it. DataExchangeSource reads three relations to find what
 * is exported and expands each metaclass through its inheritance and the metaclasses its
 * properties and relations refer to. During one FullMetaClassRange call it shares a list of
 * metaclasses already analysed, and it wraps each result in a DataExchangeContentAbstract filled
 * with fingerprints of the origin's properties. DataExchangeBluePrint stores the export's id,
 * version and timestamp, and links imported objects with an import status kept on the relation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using CYVIVEX.Content;
using static CYVIVEX.Format.TypeConverters;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Interfaces;

namespace CYVIVEX.DataExchange
{
    /// <summary>
    /// Holds a snapshot of one RelationalObject: identity, metaclass, version and deleted flag are
    /// copied when it is built, and the properties live in a dictionary kept apart from the origin.
    /// The dictionary starts empty and is filled through AddProperty. Edits through
    /// TrySetPropertyValue record the property name, and UpdateAndSaveOriginContent pushes those
    /// edits back to the origin.
    /// </summary>
    public class ContentAbstract : IUniqueIdentifiable, CYVIVEX.Content.ACM.IContentAbstract
    {
        /// <summary>
        /// Names of properties whose TrySetPropertyValue call returned true. Writes happen under
        /// propNameLock, and ChangedProperties uses the set to filter unsaved properties.
        /// </summary>
        private HashSet<string> m_changedPropertyNames = new HashSet<string>();
        private object propNameLock = new object();

        private Guid m_id = default(Guid);
        private MetaClass m_mClass = null;
        private Dictionary<string, BaseProperty> m_properties = null;
        private RelationalObject m_content = null;

        /// <summary>
        /// Holds content.Version, or the caller's hashCodeAsVersion when the three-argument
        /// constructor is used.
        /// </summary>
        private int m_version = 0;
        private bool m_deleted = false;


        /// <summary>
        /// A null content throws NullReferenceException, so every built instance has a non-null
        /// origin and a non-null dictionary; later members rely on both. The metaclass is taken
        /// from the content itself.
        /// </summary>
        public ContentAbstract(RelationalObject content)
        {
            if (content != null)
            {
                m_id = content.UID;
                m_mClass = content.MetaClass;
                m_properties = new Dictionary<string, BaseProperty>();
                m_content = content;
                m_version = content.Version;
                m_deleted = content.IsDeleted;
            }
            else
            {
                throw new NullReferenceException();
            }
        }

        /// <summary>
        /// The caller's metaclass is kept even if it differs from content.MetaClass, and
        /// GetMetaProperty and the Guid lookup resolve names against it. A null mClass makes those
        /// lookups find nothing.
        /// </summary>
        public ContentAbstract(RelationalObject content, MetaClass mClass)
        {
            if (content != null)
            {
                m_id = content.UID;
                m_mClass = mClass;
                m_properties = new Dictionary<string, BaseProperty>();
                m_content = content;
                m_version = content.Version;
                m_deleted = content.IsDeleted;
            }
            else
            {
                throw new NullReferenceException();
            }
        }



        /// <summary>
        /// Version then reports the caller's number instead of content.Version, for example a hash
        /// of the content; the rest matches the two-argument constructor.
        /// </summary>
        public ContentAbstract(RelationalObject content, MetaClass mClass, int hashCodeAsVersion)
        {
            if (content != null)
            {
                m_id = content.UID;
                m_mClass = mClass;
                m_properties = new Dictionary<string, BaseProperty>();
                m_content = content;
                m_version = hashCodeAsVersion;
                m_deleted = content.IsDeleted;
            }
            else
            {
                throw new NullReferenceException();
            }
        }



        public virtual System.Guid UID
        {
            get { return m_id; }
        }

        public virtual MetaClass MetaClass
        {
            get { return m_mClass; }
        }

        /// <summary>
        /// Returns null when no metaclass was given, so callers must handle a missing id.
        /// </summary>
        public virtual Guid? MetaClassID
        {
            get
            {
                if (MetaClass != null)
                    return MetaClass.UID;
                else
                    return null;
            }
        }

        /// <summary>
        /// A null name gives false here instead of reaching the dictionary, which would throw on a
        /// null key.
        /// </summary>
        public virtual bool ContainsProperty(string name)
        {
            return (m_properties != null && name != null && m_properties.ContainsKey(name));
        }

        public virtual bool TryGetProperty(string name, out BaseProperty property)
        {
            if (m_properties != null && name != null)
            {
                return m_properties.TryGetValue(name, out property);
            }
            property = null;
            return false;
        }

        /// <summary>
        /// Linear scan: each stored name is resolved to its MetaProperty through the metaclass, and
        /// the first one whose UID matches wins. Names with no metaproperty are skipped, so with a
        /// null metaclass every lookup returns false.
        /// </summary>
        public virtual bool TryGetProperty(Guid metaPropertyID, out BaseProperty property)
        {
            if (m_properties != null)
            {
                foreach (KeyValuePair<string, BaseProperty> entry in m_properties)
                {
                    MetaProperty mProperty = GetMetaProperty(entry.Key);
                    if (mProperty != null)
                    {
                        if (mProperty.UID.Equals(metaPropertyID))
                        {
                            property = entry.Value;
                            return true;
                        }
                    }
                }
            }
            property = null;
            return false;
        }

        public virtual MetaProperty GetMetaProperty(string propertyName)
        {
            if (MetaClass != null)
            {
                return MetaClass.GetMetaProperty(propertyName);
            }
            return null;
        }


        /// <summary>
        /// Builds a new list on every read, so changing the list does not change the snapshot; the
        /// order follows dictionary enumeration.
        /// </summary>
        public virtual CYVIVEXPropertyList<BaseProperty> Properties
        {
            get
            {
                CYVIVEXPropertyList<BaseProperty> propertyList = new CYVIVEXPropertyList<BaseProperty>();
                foreach (KeyValuePair<string, BaseProperty> entry in m_properties)
                {
                    propertyList.Add(entry.Value);
                }
                return propertyList;
            }
        }

        /// <summary>
        /// The first property with a given name is kept and later ones are ignored silently. A
        /// property whose Name is null passes ContainsProperty and reaches Dictionary.Add, which
        /// throws ArgumentNullException.
        /// </summary>
        public virtual void AddProperty(BaseProperty property)
        {
            if (property != null)
            {
                if (!ContainsProperty(property.Name))
                    m_properties.Add(property.Name, property);
            }
        }

        /// <summary>
        /// An index of -1 selects the whole value rather than one indexed entry.
        /// </summary>
        public virtual bool TryGetPropertyValue<T>(string propertyName, out T value)
        {
            return InternalTryGetPropertyValue<T>(propertyName, -1, out value);
        }

        public virtual bool TryGetPropertyValue<T>(string propertyName, int index, out T value)
        {
            return InternalTryGetPropertyValue<T>(propertyName, index, out value);
        }

        /// <summary>
        /// The stored object must already be a T, because no conversion is made. For example, a
        /// property holding int 5 gives true and 5 for T = int, but false and 0 for T = long. A
        /// null propertyName makes Dictionary.TryGetValue throw.
        /// </summary>
        private bool InternalTryGetPropertyValue<T>(string propertyName, int index, out T value)
        {
            value = default(T);
            BaseProperty property;
            if (m_properties.TryGetValue(propertyName, out property))
            {
                Object valueObject = null;
                if (index < 0)
                {
                    valueObject = property.GetValue();
                }
                else
                {
                    // An index beyond MaxIndex returns false without reading. With MaxIndex 2,
                    // index 3 fails and index 2 reads the last entry.
                    if (property.MaxIndex < index)
                        return false;
                    else
                        valueObject = property.GetValue(index);
                }
                if (valueObject is T)
                {
                    value = (T)valueObject;
                    return true;
                }
            }
            return false;
        }

        public virtual string ID
        {
            get { return UID.ToString(); }
        }

        internal virtual RelationalObject OriginContent
        {
            get { return m_content; }
        }

        /// <summary>
        /// Gates every write path: both setters, the formatted setter and both write-backs. Null or
        /// disabled properties are refused, and subclasses can override to change which properties
        /// may be written.
        /// </summary>
        protected virtual bool UpdateOnPropertyAllowed(BaseProperty property)
        {
            if (property != null && property.Enabled)
                return true;
            else return false;
        }

        /// <summary>
        /// Returns whether the property reports itself unsaved after the write, not whether the
        /// value differs. Unknown names and refused properties return false without touching
        /// anything.
        /// </summary>
        private bool InternalTrySetPropertyValue<T>(string propertyName, int index, T value, DateTime? timestamp, Guid? validationLogin)
        {
            BaseProperty property;
            if (m_properties.TryGetValue(propertyName, out property) && UpdateOnPropertyAllowed(property))
            {
                if (index < 0)
                {
                    // A DateTime is written to the kernel debug log with its Kind and Ticks before
                    // it is stored, so the kind the caller passed can be checked.
                    if (value != null && value is DateTime)
                    {
                        DateTime d = (DateTime)((Object)value);
                        string ans = string.Format("InternalTrySetPropertyValue: {0: yyyy.MM.dd HH:mm} - {1}; ({2})", d, d.Kind, d.Ticks);
                        CYVIVEXKernel.LogDebugOutput(MethodBase.GetCurrentMethod(), 30030, ans, this);
                    }
                    property.SetValue(value);
                }
                else
                {
                    property.SetValue(index, value);
                }
                // Validation timestamp and login are overwritten on every accepted write, also
                // with null when the caller passes none.
                property.SetValidationTimestamp(timestamp, null);
                property.SetValidationLogin(validationLogin);
                return !property.IsSaved();
            }
            return false;
        }

        /// <summary>
        /// The set itself runs outside the lock, and only the name bookkeeping is locked, so
        /// concurrent setters cannot corrupt the HashSet. A false result leaves the name untracked.
        /// </summary>
        public virtual bool TrySetPropertyValue<T>(string propertyName, T value, DateTime? timestamp, Guid? validationLogin)
        {
            bool ans = InternalTrySetPropertyValue<T>(propertyName, -1, value, timestamp, validationLogin);
            lock (propNameLock)
            {
                if (ans)
                {
                    if (!m_changedPropertyNames.Contains(propertyName))
                    {
                        m_changedPropertyNames.Add(propertyName);
                    }
                }
            }
            return ans;
        }

        /// <summary>
        /// Indexed variant with the same tracking rule: the name is recorded once, whichever index
        /// changed.
        /// </summary>
        public virtual bool TrySetPropertyValue<T>(string propertyName, int index, T value, DateTime? timestamp, Guid? validationLogin)
        {
            bool ans = InternalTrySetPropertyValue<T>(propertyName, index, value, timestamp, validationLogin);
            lock (propNameLock)
            {
                if (ans)
                {
                    if (!m_changedPropertyNames.Contains(propertyName))
                    {
                        m_changedPropertyNames.Add(propertyName);
                    }
                }
            }
            return ans;
        }

        /// <summary>
        /// formattedValue must be non-null because ToString is called on it. The name is not added
        /// to m_changedPropertyNames, so the base write-back skips this property even when it is
        /// unsaved. The result is true as soon as the call returns, without checking the outcome of
        /// the parse.
        /// </summary>
        public virtual bool SetPropertyValueFromFormattedValue(string propertyName, Object formattedValue)
        {
            BaseProperty property;
            if (m_properties.TryGetValue(propertyName, out property))
            {
                if (UpdateOnPropertyAllowed(property))
                {
                    property.SetValueFromFormattedValue(formattedValue.ToString());
                    return true;
                }
                return false;
            }
            return false;
        }


        /// <summary>
        /// Keeps properties that are both unsaved and tracked by name. A property set through
        /// TrySetPropertyValue but saved since is left out, and so is one changed only through the
        /// formatted setter.
        /// </summary>
        protected List<BaseProperty> ChangedProperties()
        {
            List<BaseProperty> propertyList = new List<BaseProperty>();
            foreach (BaseProperty entry in Properties.UnsavedProperties())
            {
                if (m_changedPropertyNames.Contains(entry.Name))
                {
                    propertyList.Add(entry);
                }
            }
            return propertyList;
        }

        /// <summary>
        /// Returns true without saving when nothing is unsaved. Otherwise each tracked, allowed
        /// property that also exists on the origin is copied with CopyTo(…, true), and its value is
        /// set again through TrySetValue. The origin is then saved, and the result is the origin's
        /// IsSaved state afterwards.
        /// </summary>
        public virtual bool UpdateAndSaveOriginContent(IObjectUpdateInformation updateInfo)
        {
            if (Changed())
            {
                foreach (BaseProperty property in ChangedProperties())
                {
                    BaseProperty origProp;
                    if (UpdateOnPropertyAllowed(property))
                    {
                        if (OriginContent.TryGetProperty(property.Name, out origProp))
                        {
                            property.CopyTo(origProp, true);
                            if (property.ValidationTimeStamp != null)
                            {
                                // When the snapshot carries a validation timestamp, the login
                                // comes from the update session and replaces the copied one; a
                                // missing session or info yields null through the ?. chain.
                                origProp.SetValidationLogin(updateInfo?.UpdateSession?.LoginID);
                            }
                            // Null values are not pushed through TrySetValue, so the origin keeps
                            // whatever CopyTo left for that property.
                            if (!property.IsNull())
                            {
                                OriginContent.TrySetValue<object>(property.Name, property.GetValue());
                            }
                        }
                    }
                }
                OriginContent.Save(updateInfo);
                bool ans = OriginContent.IsSaved();
                // A failed save rolls back the origin's unsaved changes, so it is not left holding
                // half-applied values.
                if (!ans)
                {
                    OriginContent.RevertUnsavedChanges(updateInfo);
                }
                return ans;
            }
            return true;
        }

        /// <summary>
        /// Looks at unsaved properties, not tracked names, so it can be true while
        /// ChangedProperties is empty; the base write-back then saves the origin without copying
        /// anything.
        /// </summary>
        public virtual bool Changed()
        {
            return (Properties.UnsavedProperties().Count > 0);
        }

        public override string ToString()
        {
            if (OriginContent != null)
                return "abstract: " + OriginContent.ToString();
            return base.ToString();
        }

        public virtual string[] DisplayStrings
        {
            get
            {
                if (m_content != null)
                    return m_content.DisplayStrings;
                return null;
            }
        }

        public int Version
        {
            get { return m_version; }
        }

        public bool IsDeleted
        {
            get { return m_deleted; }
        }

        #region ContractContentImplementation
        // The snapshot is serialized (data exchange files) through the content contract.
        IMetaProperty CYVIVEX.Content.ACM.IContentAbstract.GetMetaProperty(string propertyName)
        {
            return GetMetaProperty(propertyName);
        }

        IBaseClass CYVIVEX.Content.ACM.IContentAbstract.OriginContent
        {
            get { return OriginContent; }
        }

        /// <summary>
        /// Each property is converted to its contract form, and a new list is returned on every
        /// read.
        /// </summary>
        List<IBaseProperty> CYVIVEX.Content.ACM.IContentAbstract.Properties
        {
            get
            {
                List<IBaseProperty> baseProperties = new List<IBaseProperty>();
                foreach (BaseProperty prop in Properties)
                {
                    // Properties that cannot be converted to a contract are left out.
                    IBaseProperty property = prop.ConvertToPropertyValueContract();
                    if (property != null)
                    {
                        baseProperties.Add(property);
                    }
                }
                return baseProperties;
            }
        }
        #endregion
    }

    /// <summary>
    /// Content object describing one data exchange: the export's id, version and timestamp, and the
    /// objects an import produced, each with a status stored on the linking relation.
    /// </summary>
    public class DataExchangeBluePrint : ContentClass
    {
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
            {
                return environment.GetSystemMetaClass(SystemObjects.DATAEXCHANGE_BLUEPRINT);
            }
            return null;
        }

        /// <summary>
        /// Sets UID, export timestamp and version from the exchange metadata.
        /// </summary>
        public virtual void InitializeDataExchangeInformation(Guid uid,
            int version, DateTime exportTimeStamp)
        {
            UID = uid;
            ExportTimeStamp = exportTimeStamp;
            SetVersion(version);
        }

        /// <summary>
        /// The version is written only when the system VERSION property exists with type
        /// Property&lt;int&gt;; otherwise the call does nothing.
        /// </summary>
        protected virtual void SetVersion(int version)
        {
            BaseProperty prop;
            if (TryGetSystemProperty(SystemStrings.VERSION, typeof(Property<int>), out prop))
            {
                ((Property<int>)prop).Value = version;
            }
        }

        /// <summary>
        /// Returns default(DateTime) when the timestamp property is missing or holds no DateTime.
        /// </summary>
        public virtual DateTime ExportTimeStamp
        {
            get
            {
                DateTime ans;
                if (this.TryGetValue(SystemStrings.EXPORTTIMESTAMP, out ans))
                {
                    return ans;
                }
                return default(DateTime);
            }
            protected set
            {
                this.TrySetValue(SystemStrings.EXPORTTIMESTAMP, value);
            }
        }



        /// <summary>
        /// Every object linked through the import-result relation, whatever status it was given.
        /// </summary>
        public virtual CYVIVEXClassList<RelationalObject> AllImportedObjects
        {
            get
            {
                return RelatesTo(SystemObjects.RELATION_DATAEXCHANGE_IMPORTRESULT);
            }
        }

        /// <summary>
        /// The objects of AllImportedObjects whose stored import status is created or updated;
        /// failed, skipped and undefined ones are left out.
        /// </summary>
        public virtual CYVIVEXClassList<RelationalObject> SuccessfullyImportedObjects
        {
            get
            {
                CYVIVEXClassList<RelationalObject> successful = new CYVIVEXClassList<RelationalObject>();
                BaseClass relationClass;
                String importStatusPropName;

                // If the status property name or the relation cannot be resolved, or the system
                // object is not a Relationship, the list stays empty.
                if (Environment.TryGetSystemString(SystemStrings.IMPORTSTATUS, out importStatusPropName)
                    && Environment.TryGetSystemObject(SystemObjects.RELATION_DATAEXCHANGE_IMPORTRESULT, out relationClass)
                    && relationClass is Relationship)
                {
                    foreach (RelationalObject importedObject in AllImportedObjects)
                    {
                        // The status is read from the relation's property for this object. A
                        // property that is not Property<int> becomes null through the as cast, and
                        // the object is left out.
                        Property<int> importStatusProperty = GetRelationalProperty((Relationship)relationClass,
                            importedObject, importStatusPropName, false) as Property<int>;
                        if (importStatusProperty != null
                            && (importStatusProperty.Value == (int)DataExchangeImportStatus.created
                                || importStatusProperty.Value == (int)DataExchangeImportStatus.updated))
                        {
                            successful.Add(importedObject);
                        }
                    }
                }
                return successful;
            }
        }

        /// <summary>
        /// Links the object, then stores the status on the relation as the enum's underlying int.
        /// If the lookups fail nothing is linked, and if the status property is missing the link
        /// remains without a status, so SuccessfullyImportedObjects will not list it.
        /// </summary>
        public virtual void AddToImportedCollection(RelationalObject imoprtedObject, DataExchangeImportStatus status)
        {
            BaseClass relationClass;
            String importStatusPropName;

            if (Environment.TryGetSystemString(SystemStrings.IMPORTSTATUS, out importStatusPropName) 
                && Environment.TryGetSystemObject(SystemObjects.RELATION_DATAEXCHANGE_IMPORTRESULT, out relationClass)
                && relationClass is Relationship)
            {
                AddRelation((Relationship)relationClass, imoprtedObject);
                BaseProperty importStatusProperty = GetRelationalProperty((Relationship)relationClass,
                    imoprtedObject, importStatusPropName, false);
                if (importStatusProperty != null)
                {
                    int statusAsInt = System.Convert.ToInt32(status);
                    importStatusProperty.SetValue(statusAsInt);
                }
            }
        }
    }

    /// <summary>
    /// Snapshot whose properties are fingerprints of the origin's properties, made when it is
    /// built. Its write-back copies every unsaved property, tracked or not.
    /// </summary>
    class DataExchangeContentAbstract : ContentAbstract
    {

        public DataExchangeContentAbstract(RelationalObject content)
            : base(content)
        {
            InitializeBaseProperties();
        }

        /// <summary>
        /// One fingerprint per origin property via CreateFingerPrint(false). Null fingerprints are
        /// skipped, and for duplicate names the first one is kept by AddProperty.
        /// </summary>
        private void InitializeBaseProperties()
        {
            if (OriginContent != null)
            {
                foreach (var item in OriginContent.Properties)
                {
                    BaseProperty fingerPrint = item.CreateFingerPrint(false);
                    if (fingerPrint != null)
                    {
                        AddProperty(fingerPrint);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the whole value first, then index values from 0 upward; with two index values it
        /// calls SetValue(0, …) and then SetValue(1, …). Any exception is swallowed and gives
        /// false, but writes made before it stay in place. The name is not tracked, but the
        /// overridden write-back still sees the property through its unsaved state.
        /// </summary>
        public virtual bool TryUpdatePropertyValue(System.Guid metaPropertyID, Object newValue, object[] indexValues)
        {
            BaseProperty property;
            if (TryGetProperty(metaPropertyID, out property))
            {
                try
                {
                    property.SetValue(newValue);
                    if (indexValues != null)
                    {
                        for (int i = 0; i < indexValues.Length; i++)
                        {
                            property.SetValue(i, indexValues[i]);
                        }
                    }
                    return true;
                }
                catch { }
            }
            return false;
        }

        /// <summary>
        /// Gives false and a null name when the environment is null or has no string for the key.
        /// </summary>
        protected bool TryGetPropertyName(CYVIVEXEnvironment environment, SystemStrings key, out string propertyName)
        {
            propertyName = null;
            return (environment != null && environment.TryGetSystemString(key, out propertyName));
        }


        /// <summary>
        /// Returns the int value of the first snapshot property named like the system VERSION
        /// string. It returns -1 when there is no origin, no name, no match or no int value, and
        /// the caller treats -1 as "leave the version alone".
        /// </summary>
        protected virtual int GetVersion()
        {
            String versionPropertyName;
            if (OriginContent != null && TryGetPropertyName(OriginContent.Environment,
                SystemStrings.VERSION, out versionPropertyName))
            {
                foreach (BaseProperty item in Properties)
                {
                    if (item.Name.Equals(versionPropertyName))
                    {
                        object value = item.GetValue();
                        if (value is int)
                        {
                            return (int)value;
                        }
                    }
                }
            }
            return -1;
        }


        /// <summary>
        /// Unlike the base version, it copies every unsaved allowed property with CopyTo(…, false),
        /// makes no separate TrySetValue call and does not filter by tracked names. It then puts
        /// the snapshot's version on the origin and returns the result of Save directly, without
        /// reverting on failure.
        /// </summary>
        public override bool UpdateAndSaveOriginContent(IObjectUpdateInformation updateInfo)
        {
            if (Changed())
            {
                int version;
                foreach (BaseProperty property in Properties.UnsavedProperties())
                {
                    BaseProperty origProp;
                    if (UpdateOnPropertyAllowed(property) && OriginContent.TryGetProperty(property.Name, out origProp))
                    {

                        property.CopyTo(origProp, false);
                    }

                }
                version = GetVersion();
                if (version >= 0)
                {
                    OriginContent.Version = version;
                }
                return OriginContent.Save(updateInfo);
            }
            return true;
        }
    }

    /// <summary>
    /// Export definition: three relations name whole metaclasses, single objects, and metaclasses
    /// whose instances are exported. The methods below expand these into the full sets of
    /// metaclasses and content and wrap them as snapshots.
    /// </summary>
    public class DataExchangeSource : ContentClass
    {
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
            {
                return environment.GetSystemMetaClass(SystemObjects.DATAEXCHANGE_SOURCE);
            }
            return null;
        }

        [TypeConverter(typeof(MetaclassListConverter))]
        public virtual CYVIVEXClassList<MetaClass> ExportMetaClasses
        {
            get
            {
                return RelatesTo(SystemObjects.RELATION_DATAEXCHANGE_METACLASS).ConvertToMetaClasses();
            }
        }


        [TypeConverter(typeof(BaseClassListConverter))]
        public virtual CYVIVEXClassList<RelationalObject> ExportSingleContent
        {
            get
            {
                return RelatesTo(SystemObjects.RELATION_DATAEXCHANGE_SINGLECONTENT);
            }
        }

        [TypeConverter(typeof(MetaclassListConverter))]
        public virtual CYVIVEXClassList<MetaClass> ExportMetaClassInstances
        {
            get
            {
                return RelatesTo(SystemObjects.RELATION_DATAEXCHANGE_INSTANCES).ConvertToMetaClasses();
            }
        }

        /// <summary>
        /// Ids of metaclasses already expanded during the current FullMetaClassRange call; the
        /// recursion shares this state, and only ClearAnalysedMetaClassInfo resets it.
        /// </summary>
        private List<Guid> analysedMetaClassIds = new List<Guid>();

        protected virtual bool MetaClassAreadyAnalysed(MetaClass mClass)
        {
            return mClass != null && analysedMetaClassIds.Contains(mClass.UID); 
        }

        protected virtual void MetaClassFullyAnalysed(MetaClass mClass)
        {
            if (mClass != null)
            {
                analysedMetaClassIds.Add(mClass.UID);
            }
        }

        protected virtual void ClearAnalysedMetaClassInfo()
        {
            analysedMetaClassIds = new List<Guid>();
        }


        /// <summary>
        /// Returns an empty list for a metaclass that was analysed before, and that is what stops
        /// the recursion on cycles. Example: A refers to B and B to A. A is marked before the
        /// recursion reaches B, so when B leads back to A, A's analysis yields nothing and the walk
        /// ends.
        /// </summary>
        protected virtual CYVIVEXClassList<MetaClass> AnalyseNeededMetaClassesForMetaClass(MetaClass mClass)
        {
            CYVIVEXClassList<MetaClass> ans = new CYVIVEXClassList<MetaClass>();
            if (!MetaClassAreadyAnalysed(mClass))
            {
                foreach (RelationalObject item in AnalyseMetaClassContent(mClass))
                {
                    // Objects of the source's own metaclass and objects without a metaclass are
                    // skipped. For the rest the object's metaclass is kept, plus a reference's
                    // target metaclass and a relationship's data metaclasses.
                    if (item != this.MetaClass && item.MetaClass != null)
                    {
                        ans.AddUnique(item.MetaClass);
                        if (item is Reference)
                        {
                            ans.AddUnique(((Reference)item).TargetMetaClass);
                        }
                        if (item is Relationship)
                        {
                            ans.AddUnique(((Relationship)item).DataMetaClassType);
                            ans.AddUnique(((Relationship)item).DataMetaClass);
                        }
                    }
                }
                // Marked only after its content has been collected, but before the caller recurses
                // into the results, so a cycle back to this class stops here.
                MetaClassFullyAnalysed(mClass);
            }
            return ans;
        }


        /// <summary>
        /// Collects the structural objects that describe a metaclass, not its instances. These are
        /// its metaproperties with templates, references, selective lists and items, SI units and
        /// unit items, and the relation data linking each metaproperty. It also gathers the
        /// relations with their related objects and relation data, the reverse relations without
        /// their objects, and the display data. AddUnique keeps each object once, and a null
        /// metaclass gives an empty list.
        /// </summary>
        protected virtual CYVIVEXClassList<RelationalObject> AnalyseMetaClassContent(MetaClass mClass)
        {
            CYVIVEXClassList<RelationalObject> ans = new CYVIVEXClassList<RelationalObject>();
            if (mClass != null)
            {
                Relationship metaPropertyRelation = null;
                BaseClass relClass;
                // Without this system relation the per-metaproperty relation data is simply not
                // collected.
                if (Environment.TryGetSystemObject(SystemObjects.RELATION_METACLASS_METAPROPERTIES, out relClass)
                    && relClass is Relationship)
                {
                    metaPropertyRelation = (Relationship)relClass;
                }

                foreach (MetaProperty metaProperty in mClass.AllMetaProperties)
                {
                    ans.AddUnique(metaProperty);
                    
                    if (metaProperty is PoolMetaProperty)
                    {
                        ans.AddUnique(((PoolMetaProperty)metaProperty).MetaPropertyTemplate);
                    }

                    if (metaProperty.MetaReference != null)
                    {
                        ans.AddUnique(metaProperty.MetaReference);
                    }
                    if (metaProperty.SelectiveList != null)
                    {
                        ans.AddUnique(metaProperty.SelectiveList);
                        ans.AddRangeUnique(metaProperty.SelectiveList.SelectiveItems);
                    }
                    if (metaProperty.UnitItem != null)
                    {
                        ans.AddUnique(metaProperty.UnitItem.SIUnit);
                        ans.AddRangeUnique(metaProperty.UnitItem.SIUnit.UnitItems);
                    }
                    if (metaPropertyRelation != null)
                    {
                        RelationData obj = mClass.GetRelationDataObject(metaPropertyRelation, (metaProperty));
                        if (obj != null)
                        {
                            ans.AddUnique(obj);
                        }
                    }
                }
                if (mClass.Relations != null)
                {
                    foreach (Relationship item in mClass.Relations)
                    {
                        ans.AddUnique(item);
                        foreach (RelationalObject relObj in mClass.RelatesTo(item))
                        {
                            ans.AddUnique(relObj);
                            RelationData obj = mClass.GetRelationDataObject(item, (relObj));
                            if (obj != null)
                            {
                                ans.AddUnique(obj);
                            }
                        }
                    }
                }
                if (mClass.ReverseRelations != null)
                {
                    foreach (Relationship item in mClass.ReverseRelations)
                    {
                        ans.AddUnique(item);
                    }
                }
                if (mClass.DisplayData != null)
                {
                    ans.AddUnique(mClass.DisplayData);
                }
            }
            return ans;
        }

        /// <summary>
        /// Walks up the Inheritance chain from the parent, excluding the class itself, and stops at
        /// null or at the first system metaclass. For C inheriting B, B inheriting A and A a system
        /// class, the result is [B].
        /// </summary>
        private CYVIVEXClassList<MetaClass> MetaClassHierarchyRange(MetaClass mClass)
        {
            CYVIVEXClassList<MetaClass> ans = new CYVIVEXClassList<MetaClass>();
            for (MetaClass item = mClass.Inheritance; item != null && !item.IsSystemObject; item = item.Inheritance)
            {
                ans.Add(item);
            }
            return ans;
        }

        /// <summary>
        /// The class, its non-system ancestors, and recursively every non-system metaclass its
        /// content needs. Already analysed classes add themselves and their ancestors but start no
        /// further recursion.
        /// </summary>
        private CYVIVEXClassList<MetaClass> FullSingleMetaClassRange(MetaClass mClass)
        {
            CYVIVEXClassList<MetaClass> ans = new CYVIVEXClassList<MetaClass>();
            if (mClass != null)
            {
                ans.AddUnique(mClass);
                ans.AddRangeUnique(MetaClassHierarchyRange(mClass));
                // ein Metaclass hat selbst keine Instanzen und damit keine Relationen. Die Relationen holen wir, weil nach dem Import
                // und einer Cache Aktualisierung die ggf. einer Relation zugrundeliegenden Metaklassen auch im Cache vorliegen sollten

                foreach (MetaClass item in AnalyseNeededMetaClassesForMetaClass(mClass))
                {
                    if (!item.Equals(mClass) && !item.IsSystemObject)
                    {
                        ans.AddRangeUnique(FullSingleMetaClassRange(item));
                    }
                }
            }
            return ans;
        }

        /// <summary>
        /// Clears the analysed set first so each call repeats the full analysis. Export metaclasses
        /// are expanded as listed, while metaclasses of single content and of instance exports are
        /// expanded only when they are not system objects.
        /// </summary>
        public virtual CYVIVEXClassList<MetaClass> FullMetaClassRange()
        {
            CYVIVEXClassList<MetaClass> ans = new CYVIVEXClassList<MetaClass>();
            ClearAnalysedMetaClassInfo();
            foreach (MetaClass item in ExportMetaClasses)
            {
                ans.AddRangeUnique(FullSingleMetaClassRange(item));
            }
            foreach (RelationalObject item in ExportSingleContent)
            {
                if (item.MetaClass != null && !item.MetaClass.IsSystemObject)
                {
                    ans.AddRangeUnique(FullSingleMetaClassRange(item.MetaClass));
                }
            }
            foreach (MetaClass item in ExportMetaClassInstances)
            {
                if (item != null && !item.IsSystemObject)
                {
                    ans.AddRangeUnique(FullSingleMetaClassRange(item));
                }
            }
            return ans;
        }


        /// <summary>
        /// Gathers the structural content of each export metaclass, then the single objects, then
        /// every instance of each instance-export metaclass, each kept once. It does not use the
        /// analysed set, so it needs no prior FullMetaClassRange call.
        /// </summary>
        public virtual CYVIVEXClassList<RelationalObject> FullContentRange()
        {
            CYVIVEXClassList<RelationalObject> ans = new CYVIVEXClassList<RelationalObject>();
            foreach (MetaClass item in ExportMetaClasses)
            {
                ans.AddRangeUnique(AnalyseMetaClassContent(item));
            }
            ans.AddRangeUnique(ExportSingleContent);
            foreach (MetaClass item in ExportMetaClassInstances)
            {
                ans.AddRangeUnique(item.Instances());
            }
            return ans;
        }



        /// <summary>
        /// Wraps each metaclass from FullMetaClassRange, a metaclass being a RelationalObject here,
        /// in a fingerprint snapshot, in the order of that range.
        /// </summary>
        public virtual List<ContentAbstract> AbstractMetaClassRange()
        {
            List<ContentAbstract> ans = new List<ContentAbstract>();
            foreach (MetaClass item in this.FullMetaClassRange())
            {
                DataExchangeContentAbstract abs = new DataExchangeContentAbstract(item);
                if (abs != null)
                {
                    ans.Add(abs);
                }
            }
            return ans;
        }


        /// <summary>
        /// Wraps each object from FullContentRange in a fingerprint snapshot, in the order of that
        /// range.
        /// </summary>
        public virtual List<ContentAbstract> AbstractContentRange()
        {
            List<ContentAbstract> ans = new List<ContentAbstract>();
            foreach (RelationalObject item in this.FullContentRange())
            {
                DataExchangeContentAbstract abs = new DataExchangeContentAbstract(item);
                if (abs != null)
                {
                    ans.Add(abs);
                }
            }
            return ans;
        }
    }
}
