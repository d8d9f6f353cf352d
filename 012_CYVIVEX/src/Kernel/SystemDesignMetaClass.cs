/*
 * Describes a metaclass from values set in memory, not from a stored record: init calls supply its
 * ID, environment, name, namespace, description, meta property IDs, classification IDs and module
 * ID. It always reports itself as a system class that is not new, not deleted and not updatable,
 * with a constant timestamp and version. Its property list is built once, on first access after
 * the environment has finished initializing, from the properties of its own describing metaclass,
 * and the system properties among them are filled from these in-memory values and locked. Relation
 * property values are kept in a keyed dictionary and copied into cached RelationData objects on
 * demand, and lookups fall back along the Inheritance chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Injection;

namespace CYVIVEX.Kernel
{
    public class SystemDesignMetaClass : MetaClass
    {
        /// <summary>
        /// Set by DefineClassifications; while null, RelatesTo adds no system classifications for a
        /// classification relation.
        /// </summary>
        private List<Guid> m_classificationIds;
        /// <summary>
        /// Set by DefineMetaProperties(List&lt;Guid&gt;) and resolved later in
        /// InternalLoadMetaProperties; null resolves to an empty list.
        /// </summary>
        private List<Guid> m_metaPropertyIds;
        /// <summary>
        /// Backing value for UID, written only by InitUidAndEnvironment; Guid.Empty until then.
        /// </summary>
        private Guid m_id;
        private Guid? m_moduleId;
        /// <summary>
        /// Localized description cached on the first Description read while an environment is set;
        /// an empty result is not treated as cached, so it is requested again on the next read.
        /// </summary>
        private string m_bufferedDescriptionLocalized;
        /// <summary>
        /// Once true, InitializePropertiesIfNecessary does nothing, and FillUnloadedProperties
        /// starts doing its work.
        /// </summary>
        private bool m_propertiesLoaded;
        protected string CodedName { get; set; }
        protected string CodedNamespace { get; set; }
        protected string CodedDescription { get; set; }

        /// <summary>
        /// Call this before properties are first read, because InitializePropertiesIfNecessary
        /// copies these values into properties and locks them.
        /// </summary>
        public virtual void InitStrings(string name, string namespc, string description)
        {
            CodedName = name;
            CodedNamespace = namespc;
            CodedDescription = description;
        }

        public override string Name
        {
            // Null or empty both come back as an empty string, so callers never receive null.
            get { return String.IsNullOrEmpty(CodedName) ? "" : CodedName; }
            set { CodedName = value; }
        }

        public override string Namespace
        {
            get { return String.IsNullOrEmpty(CodedNamespace) ? "" : CodedNamespace; }
            set { CodedNamespace = value; }
        }

        public override string Description
        {
            get
            {
                string description = String.IsNullOrEmpty(CodedDescription) ? "" : CodedDescription;

                // Without an environment the raw description is returned and nothing is cached.
                if (Environment != null)
                {
                    if (!String.IsNullOrEmpty(m_bufferedDescriptionLocalized))
                    {
                        return m_bufferedDescriptionLocalized;
                    }
                    // Passes the object ID, the raw description and -1 to the environment, then
                    // keeps the result so later reads skip the lookup.
                    return m_bufferedDescriptionLocalized = Environment.GetDescription(ID, description, -1);
                }
                else
                {
                    return description;
                }
            }
            set { CodedDescription = value; }
        }

        public override MetaClassTypes ClassType
        {
            get { return MetaClassTypes.System; }
            // Assignments are ignored; the class type stays System.
            set {}
        }

        public override DeleteStatus DeleteStatus
        {
            get { return DeleteStatus.NotDeleted; }
            // The delete status is fixed, so any assignment throws.
            set { throw new NotSupportedException(); }
        }

        protected override bool TryGetPropertyByID(int id, out BaseProperty property)
        {
            // Building the list first lets an ID lookup succeed even if Properties was never read.
            InitializePropertiesIfNecessary();
            return base.TryGetPropertyByID(id, out property);
        }

        public override CYVIVEXPropertyList<BaseProperty> Properties
        {
            get
            {
                InitializePropertiesIfNecessary();
                return base.Properties;
            }
        }

        /// <summary>
        /// Runs only while nothing has been loaded and an environment exists that is not
        /// initializing; with no environment, the null-conditional yields null, the comparison with
        /// false fails, and the build is retried on a later call.
        /// </summary>
        private void InitializePropertiesIfNecessary()
        {
            if (m_propertiesLoaded == false)
            {
                if (Environment?.IsInitializing() == false)
                {
                    // Because the flag is set before any work, a nested call during filling
                    // returns at once, and a null describing metaclass still leaves the object
                    // marked as loaded with no properties added.
                    m_propertiesLoaded = true;
                    // This is the describing metaclass, which falls back to the system METACLASS,
                    // not this object.
                    MetaClass metaClass = this.MetaClass;

                    if (metaClass != null)
                    {
                        // Properties matched below get values from this object's in-memory state
                        // and are locked; any unmatched property is handed over as created.
                        CYVIVEXPropertyList<BaseProperty> propertiesToInit = metaClass.CreateAllProperties();

                        foreach (BaseProperty property in propertiesToInit)
                        {
                            // Each branch matches on the meta property's system string ID, copies
                            // one value, and locks the property so it keeps that value.
                            if (SystemStrings.NAME == property.MetaProperty.SystemStringID)
                            {
                                property.InitSetValue(Name);
                                property.Lock();
                            }
                            else if (SystemStrings.NAMESPACE == property.MetaProperty.SystemStringID)
                            {
                                property.InitSetValue(Namespace);
                                property.Lock();
                            }
                            else if (SystemStrings.DESCRIPTION == property.MetaProperty.SystemStringID)
                            {
                                property.InitSetValue(Description);

                                // Each index is filled with InternationalDescription(i), so index
                                // 0 asks for language ID 0, index 1 for language ID 1, and so on
                                // up to IndexCount - 1.
                                for (int i = 0; i < property.MetaProperty.IndexCount; i++)
                                {
                                    property.InitSetIndexValue(i, InternationalDescription(i));
                                }
                                property.Lock();
                            }
                            else if (SystemStrings.DELSTATUS == property.MetaProperty.SystemStringID)
                            {
                                property.InitSetValue((int)DeleteStatus);
                                property.Lock();
                            }
                            else if (SystemStrings.INHERIT == property.MetaProperty.SystemStringID)
                            {
                                property.InitSetValue(InheritanceUID());
                                property.Lock();
                            }
                            else if (SystemStrings.CLASSTYPE == property.MetaProperty.SystemStringID)
                            {
                                property.InitSetValue((int)ClassType);
                                property.Lock();
                            }
                            else if (SystemStrings.DISPLAYOBJECTMETACLASS == property.MetaProperty.SystemStringID)
                            {
                                property.InitSetValue(DefaultDisplayObjectMetaClass.UID);
                                property.Lock();
                            }
                            else if (SystemStrings.PRELOAD == property.MetaProperty.SystemStringID)
                            {
                                property.InitSetValue(Preload);
                                property.Lock();
                            }
                            else if (SystemStrings.MODULE == property.MetaProperty.SystemStringID)
                            {
                                // This is null when no module ID has been set.
                                property.InitSetValue(Module?.UID);
                                property.Lock();
                            }
                        }

                        // Filled properties and unmatched properties go to the base class together
                        // in one call.
                        InitializeAndAddProperties(propertiesToInit, true);
                    }
                }
            }
        }

        protected override void FillUnloadedProperties()
        {
            // Before the property list is built, this does nothing, and even the base call is
            // skipped.
            if (m_propertiesLoaded)
            {
                base.FillUnloadedProperties();
                // Any property still not initialized gets its default value and then leaves init
                // mode.
                CYVIVEXPropertyList<BaseProperty> propertiesNotInitialized = Properties.NotInitializedProperties();
                propertiesNotInitialized.InitSetDefaultValue();
                propertiesNotInitialized.CloseInitMode();
            }
        }

        public override bool IsNewInstance
        {
            get { return false; }
            // Assignments are ignored.
            internal set { }
        }

        public override bool IsSaved()
        {
            return base.IsSaved();
        }

        public override bool IsDeleted
        {
            get { return false; }
        }

        protected override bool ObjectDeleteAllowed()
        {
            // Deleting this object is always refused.
            return false;
        }

        public override bool AddMetaPropertyAllowed(MetaProperty mProperty)
        {
            // Additions are allowed only when this is not an organizational system object.
            return !IsOrganizationalSystemObject();
        }

        public override bool AddClassificationAllowed(MetaClass mClassification)
        {
            return !IsOrganizationalSystemObject();
        }

        public virtual void DefineMetaProperties(CYVIVEXClassList<MetaProperty> properties)
        {
            try
            {
                // The dictionary is keyed by name, so a duplicate name makes Add throw; the catch
                // then logs it with code 123, and SetMetaProperties is never called.
                Dictionary<string, MetaProperty> properties2 = new Dictionary<string, MetaProperty>();

                foreach (MetaProperty property in properties)
                {
                    properties2.Add(property.Name, property);
                }

                SetMetaProperties(properties2);
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(123, this, e);
            }
        }

        public virtual void DefineMetaProperties(List<Guid> metaPropertyIds)
        {
            // Only the list reference is stored; the IDs are resolved later, when meta properties
            // load, so every ID must exist as a system object in the environment by then.
            m_metaPropertyIds = metaPropertyIds;
        }

        protected override bool InternalLoadMetaProperties(out CYVIVEXClassList<MetaProperty> mps)
        {
            bool result = true;
            // This lookup throws instead of returning false when an ID is missing or does not
            // belong to a meta property.
            CYVIVEXClassList<MetaProperty> newMPs = LoadMetaPropertiesByID(m_metaPropertyIds);

            if (IsOrganizationalSystemObject() == false)
            {
                // The returned flag reflects only the base load; the base meta properties are
                // appended after the system ones, skipping duplicates.
                result = base.InternalLoadMetaProperties(out CYVIVEXClassList<MetaProperty> oldMps);
                newMPs.AddRangeUnique(oldMps);
            }

            mps = newMPs;
            return result;
        }

        protected CYVIVEXClassList<MetaProperty> LoadMetaPropertiesByID(List<Guid> uids)
        {
            CYVIVEXClassList<MetaProperty> mps = new CYVIVEXClassList<MetaProperty>();

            // A null list yields an empty result; a non-empty list needs Environment to be set.
            if (uids != null)
            {
                foreach (Guid id in uids)
                {
                    if (Environment.TryGetSystemObject(id, out BaseClass baseClass))
                    {
                        if (baseClass is MetaProperty)
                        {
                            mps.Add((MetaProperty)baseClass);
                        }
                        else
                        {
                            // An ID that resolves to a system object other than a meta property
                            // aborts the whole load.
                            throw new InvalidCastException("System object with ID '" + id + "' is no meta property.");
                        }
                    }
                    else
                    {
                        throw new KeyNotFoundException("System meta property with ID '" + id + "' couldn't be found.");
                    }
                }
            }

            return mps;
        }

        /// <summary>
        /// Handles three cases. A meta property relation returns MetaProperties. A classification
        /// relation merges system classifications with the base result. Any other relation is
        /// passed to the base. The comparer is passed only to the base calls, so system entries are
        /// not sorted by it.
        /// </summary>
        public override CYVIVEXClassList<RelationalObject> RelatesTo(Relationship relation, IComparer<BaseClass> comparer)
        {
            CYVIVEXClassList<RelationalObject> result = new CYVIVEXClassList<RelationalObject>();
            
            if (RelationIsMetaPropertyRelation(relation))
            {
                result.AddRange(MetaProperties);
            }
            else if (RelationIsClassificationRelation(relation))
            {
                if (m_classificationIds != null)
                {
                    foreach (Guid id in m_classificationIds)
                    {
                        CYVIVEX.Kernel.Classification.SystemClassification classification = GetSystemClassification(Environment, id);

                        // IDs that do not resolve to a SystemClassification are skipped silently.
                        if (classification != null)
                        {
                            result.AddUnique(classification);
                        }
                    }
                }

                if (IsOrganizationalSystemObject() == false)
                {
                    result.AddRangeUnique(base.RelatesTo(relation, comparer));
                }
            }
            else
            {
                CYVIVEXClassList<RelationalObject> list = base.RelatesTo(relation, comparer);
                result.AddRange(list);
            }

            return result;
        }

        /// <summary>
        /// Looks up the pooled object for the ID, using the system METACLASS as its metaclass.
        /// Returns null when METACLASS is missing, is not a MetaClass, or the pooled object is not
        /// a SystemClassification.
        /// </summary>
        public static CYVIVEX.Kernel.Classification.SystemClassification GetSystemClassification(CYVIVEXEnvironment environment, Guid id)
        {
            if (environment == null)
            {
                throw new ArgumentNullException(nameof(environment));
            }

            if (environment.TryGetSystemObject(SystemObjects.METACLASS, out BaseClass metaClass))
            {
                if (metaClass is MetaClass mc)
                {
                    return environment.DataFactory.GetObjectFromPool(mc, id, out bool _) as CYVIVEX.Kernel.Classification.SystemClassification;
                }
            }

            return null;
        }

        public override RelationData GetRelationDataObject(string relationName, RelationalObject child)
        {
            if (child == null || relationName == null)
            {
                return null;
            }

            // Takes the first relation whose name matches exactly; if none matches, the overload
            // below receives null and returns null.
            Relationship relationship = Relations.FirstOrDefault(r => r.Name == relationName);
            return GetRelationDataObject(relationship, child);
        }

        public override RelationData GetRelationDataObject(Relationship relationship, RelationalObject child)
        {
            if (relationship == null || child == null)
            {
                return null;
            }

            // A result from the base class takes precedence over the locally built one.
            RelationData result = base.GetRelationDataObject(relationship, child);

            if (result != null)
            {
                return result;
            }

            MetaClass relationMetaClass = relationship?.DataMetaClass;
            // The cache key is the relationship UID paired with the child UID, so each pair gets
            // at most one RelationData.
            Tuple<Guid, Guid> relationDataIndex = new Tuple<Guid, Guid>(relationship.UID, child.UID);

            // The lookup, the creation and the insertion all happen under one lock, so two threads
            // cannot add the same key twice.
            lock (m_relationDataObjects)
            {
                if (m_relationDataObjects.TryGetValue(relationDataIndex, out result))
                {
                    return result;
                }

                // The result is null if the relationship has no data metaclass or the instance is
                // not RelationData; that null is still cached below, so the pair keeps returning
                // null until ReloadTemporaryData clears the cache.
                result = relationMetaClass?.CreateTemporaryInstance() as RelationData;

                if (result != null)
                {
                    result.Owner = this;
                    result.Child = child;

                    // The stored keys do not include the relationship, so values stored for this
                    // child apply to its RelationData under any relationship. An Item3 of -1 sets
                    // the whole value, and an Item3 of 0 or more sets that index.
                    foreach (Tuple<Guid, SystemStrings, int> index in m_relationPropertyValues.Keys)
                    {
                        if (child.UID.Equals(index.Item1))
                        {
                            SystemStrings propertyId = index.Item2;

                            if (result.TryGetSystemProperty(propertyId, out BaseProperty property))
                            {
                                if (index.Item3 < 0)
                                {
                                    property.InitSetValue(m_relationPropertyValues[index]);
                                }
                                else
                                {
                                    property.InitSetIndexValue(index.Item3, m_relationPropertyValues[index]);
                                }

                                // Each matched property leaves init mode right after it is set.
                                property.CloseInitMode();
                            }
                        }
                    }
                }

                m_relationDataObjects.Add(relationDataIndex, result);
            }

            return result;
        }

        public void SetMetaClass(MetaClass mc)
        {
            // Exposes the base SetMetaClass publicly.
            base.SetMetaClass(mc);
        }

        public virtual void DefineClassifications(List<Guid> classificationIds)
        {
            this.m_classificationIds = classificationIds;
        }

        /// <summary>
        /// Keys are the related object's UID, the system property and the index (-1 when not
        /// indexed). SetRelationPropertyValue writes this dictionary, and PoolRelationPropertyValue
        /// and GetRelationDataObject read it.
        /// </summary>
        private Dictionary<Tuple<Guid, SystemStrings, int>, object> m_relationPropertyValues = new Dictionary<Tuple<Guid, SystemStrings, int>, object>();
        /// <summary>
        /// Cached RelationData keyed by relationship UID and child UID; ReloadTemporaryData empties
        /// it.
        /// </summary>
        private Dictionary<Tuple<Guid, Guid>, RelationData> m_relationDataObjects = new Dictionary<Tuple<Guid, Guid>, RelationData>();

        public SystemObjects SystemObject { get; private set; } = SystemObjects.undefined;

        public virtual void SetSystemObject(SystemObjects value)
        {
            this.SystemObject = value;
        }

        public override Guid UID
        {
            get { return m_id; }
        }

        public virtual void InitUidAndEnvironment(Guid uid, CYVIVEXEnvironment environment)
        {
            // Setting the environment here is required before Description localization, property
            // building and any system-object lookup can work.
            m_id = uid;
            SetEnvironment(environment);
        }

        protected override Guid? GetMetaClassId()
        {
            // The base value is preferred; otherwise the UID of the system METACLASS is used, and
            // if that is also missing the result is null.
            Guid? id = base.GetMetaClassId();

            if (id.HasValue)
            {
                return new Guid?(id.Value);
            }

            if (Environment.TryGetSystemObjectUID(SystemObjects.METACLASS, out Guid result))
            {
                return new Guid?(result);
            }

            return new Guid? ();
        }

        public override bool IsSystemObject
        {
            get { return true; }
        }

        public override DateTime CreationTimeStamp
        {
            // A constant value, so CreationTimeStamp and UpdateTimeStamp are always equal.
            get { return new DateTime(1973, 10, 6); }
        }

        public override DateTime UpdateTimeStamp
        {
            get { return CreationTimeStamp; }
        }

        public override int Version
        {
            get { return 0; }
        }

        public override bool Preload
        {
            get { return false; }
            // Preload is fixed at false, so the locked PRELOAD property always holds false, and
            // any assignment throws.
            set { throw new NotSupportedException(); }
        }

        public override bool RecordUpdateAllowed
        {
            get { return false; }
        }

        /// <summary>
        /// A plain stored value; PoolRelationPropertyValue follows it when a value is not found
        /// locally.
        /// </summary>
        public override MetaClass Inheritance { get; set; }

        public override Guid? InheritanceUID()
        {
            return Inheritance?.UID;
        }

        protected override void ReloadTemporaryData()
        {
            // Clearing the cache makes the next GetRelationDataObject rebuild from the current
            // stored values, including values set after the earlier build.
            lock (m_relationDataObjects)
            {
                m_relationDataObjects.Clear();
            }

            base.ReloadTemporaryData();
        }

        public override MetaClass MetaClass
        {
            get
            {
                // Falls back to the system METACLASS when the base class has none.
                MetaClass retVal = base.MetaClass;

                if (retVal == null)
                {
                    retVal = Environment.GetSystemMetaClass(SystemObjects.METACLASS);
                }

                return retVal;
            }
        }

        public override CYVIVEX.Injection.CYVIVEXModule Module
        {
            get
            {
                // Only the ID is stored, so the module object is fetched from the data factory on
                // every read.
                if (m_moduleId.HasValue)
                {
                    MetaClass mc = Environment.GetSystemMetaClass(SystemObjects.MODULE);
                    return Environment.CYVIVEXDataFactory().GetBaseObject(mc, m_moduleId.Value) as CYVIVEXModule;
                }

                return null;
            }
            set
            {
                SetModuleId(value?.UID);
            }
        }

        public void SetModuleId(Guid? id)
        {
            m_moduleId = id;
        }

        public override MetaClass DefaultDisplayObjectMetaClass
        {
            get { return Environment.GetSystemMetaClass(SystemObjects.METACLASS_DISPLAYDATA); }
        }

        /// <summary>
        /// Tries the language manager first, with CodedDescription as its fallback text; if that
        /// fails or is unavailable, returns Description, which may itself be the cached localized
        /// text.
        /// </summary>
        public override string InternationalDescription(int languageID)
        {
            if (Environment != null && Environment.LanguageManager != null && Environment.LanguageManager.TryGetLocalizedDescription(ID, out string result, languageID, CodedDescription))
            {
                return result;
            }

            return Description;
        }

        public void SetRelationPropertyValue(Guid relatedId, SystemStrings propertyID, object value, int index = -1)
        {
            // For example, (childId, P, "a") followed by (childId, P, null) leaves no entry for
            // that key, while a non-null value replaces the earlier one.
            Tuple<Guid, SystemStrings, int> indexTyple = new Tuple<Guid, SystemStrings, int>(relatedId, propertyID, index);

            if (m_relationPropertyValues.ContainsKey(indexTyple))
            {
                m_relationPropertyValues.Remove(indexTyple);
            }

            // Cached RelationData objects are not updated here; only objects built after
            // ReloadTemporaryData see the new value.
            if (value != null)
            {
                m_relationPropertyValues.Add(indexTyple, value);
            }
        }

        /// <summary>
        /// Returns the local value when one is stored and has the requested type. Otherwise it asks
        /// Inheritance when that is a SystemDesignMetaClass, and failing that returns default. A
        /// stored value of another type also falls through to the parent. The relation argument is
        /// only passed along to the parent call.
        /// </summary>
        public ReturnType PoolRelationPropertyValue<ReturnType>(BaseClass related, SystemStrings propertyID, int index, SystemObjects relation = SystemObjects.RELATION_METACLASS_METAPROPERTIES)
        {
            object returnValue = null;
            Tuple<Guid, SystemStrings, int> indexTyple = new Tuple<Guid, SystemStrings, int>(related.UID, propertyID, index);

            if (m_relationPropertyValues.ContainsKey(indexTyple))
            {
                returnValue = m_relationPropertyValues[indexTyple];
            }

            if (returnValue is ReturnType)
            {
                return (ReturnType)returnValue;
            }
            else if (Inheritance is SystemDesignMetaClass)
            {
                return ((SystemDesignMetaClass)Inheritance).PoolRelationPropertyValue<ReturnType>(related, propertyID, index, relation);
            }

            return default(ReturnType);
        }
    }
}
