/*
 * Defines two kinds of design object whose definitions come from code rather than from the data
 * layer: a meta proxy and a meta proxy property. Each keeps its definition data in private fields
 * that are filled by constructors, Init, Define and Set methods. On the first read of Properties
 * or TryGetPropertyByID, once the environment exists and is no longer initializing, the object
 * asks its meta class for all properties. It copies each recognised field into the matching
 * property, locks that property and adds them all. Related meta properties, classifications and
 * proxy properties merge code-defined IDs with the base class's results, except for organizational
 * system objects. Persistence-related members return fixed values, and several setters throw
 * NotSupportedException.
 */
using CYVIVEX.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel;
using CYVIVEX.Injection;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// The class SystemDesignMetaProxy implements systemobjects of type MetaProxy.
    /// </summary>
    public class SystemDesignMetaProxy : MetaProxy
    {
        /// <summary>
        /// Starts as SystemObjects.undefined and changes only through SetSystemObject; the private
        /// setter blocks other assignment.
        /// </summary>
        public SystemObjects SystemObject { get; private set; } = SystemObjects.undefined;

        /// <summary>
        /// IDs stored by DefineClassifications. ClassificationInterfaces resolves them once into
        /// m_classifications, while RelatesTo resolves them again on every classification query.
        /// </summary>
        private List<Guid> m_classificationIds;
        /// <summary>
        /// Cache for ClassificationInterfaces, built on the first read under m_classificationsLock.
        /// Because it is built only once, a later DefineClassifications call does not change what
        /// ClassificationInterfaces returns.
        /// </summary>
        private CYVIVEXClassList<MetaClass> m_classifications;

        /// <summary>
        /// IDs stored by DefineMetaProperties(List&lt;Guid&gt;). They are resolved in
        /// InternalLoadMetaProperties, where an unknown ID or one that is not a meta property
        /// throws.
        /// </summary>
        private List<Guid> m_metaPropertyIds;

        /// <summary>
        /// List reference taken by DefineMetaProxyProperties. RelatedMetaProxyProperties adds base
        /// entries into this same instance, so the caller's list grows with them.
        /// </summary>
        private List<MetaProxyPropertyInfo> m_metaProxyProperties;

        /// <summary>
        /// Set only through SetTargetType, because the TargetType setter discards its value.
        /// </summary>
        private MetaClass m_targetType;
        /// <summary>
        /// Only the module's UID is kept. Module looks up the object through the data factory on
        /// every read.
        /// </summary>
        private Guid? m_moduleId;

        /// <summary>
        /// Returned by UID; assigned in InitUidAndEnvironment.
        /// </summary>
        private Guid m_id;

        /// <summary>
        /// Holds the first non-empty text returned by Environment.GetDescription. Once it is
        /// filled, later changes to CodedDescription do not show in Description.
        /// </summary>
        private string m_bufferedDescriptionLocalized;

        /// <summary>
        /// Raw name, namespace and description as given by InitStrings or the setters. The public
        /// getters turn null into "".
        /// </summary>
        protected string CodedName { get; set; }
        protected string CodedNamespace { get; set; }
        protected string CodedDescription { get; set; }
        /// <summary>
        /// Stores all three strings as given, without checks. A localized description that
        /// Description has already buffered is kept and is not replaced by the new description.
        /// </summary>
        public virtual void InitStrings(string name, string namespc, string description)
        {
            CodedName = name;
            CodedNamespace = namespc;
            CodedDescription = description;
        }
        /// <summary>
        /// Null and empty coded names both read as "", so callers get a non-null string.
        /// </summary>
        public override string Name
        {
            get
            {
                return string.IsNullOrEmpty(CodedName) ? "" : CodedName;
            }

            set
            {
                CodedName = value;
            }
        }

        /// <summary>
        /// Uses the same null-to-empty rule as Name.
        /// </summary>
        public override string Namespace
        {
            get
            {
                return string.IsNullOrEmpty(CodedNamespace) ? "" : CodedNamespace;
            }

            set
            {
                CodedNamespace = value;
            }
        }

        /// <summary>
        /// Without an environment this returns the coded text. With one, it calls GetDescription
        /// with this ID, the coded text as fallback and language -1. The result is buffered only
        /// when it is non-empty, so an empty answer causes another lookup on the next read.
        /// </summary>
        public override string Description
        {
            get
            {
                string s = (string.IsNullOrEmpty(CodedDescription) ? "" : CodedDescription);
                if (Environment != null)
                {
                    if (string.IsNullOrEmpty(m_bufferedDescriptionLocalized))
                    {
                        // The assignment both fills the buffer and yields the returned value.
                        return m_bufferedDescriptionLocalized = Environment.GetDescription(ID, s, -1);
                    }
                    return m_bufferedDescriptionLocalized;
                }
                return s;
            }

            set
            {
                CodedDescription = value;
            }
        }

        /// <summary>
        /// Asks the language manager for the given language, with CodedDescription as the fallback
        /// text. If there is no environment or manager, or the lookup fails, it returns Description
        /// (the language -1 lookup, or the coded text). InitializePropertiesIfNecessary passes each
        /// index number here as a language ID.
        /// </summary>
        public override string InternationalDescription(int languageID)
        {
            if (Environment != null && Environment.LanguageManager != null)
            {
                if (Environment.LanguageManager.TryGetLocalizedDescription(ID, out string s, languageID, CodedDescription))
                {
                    return s;
                }
            }
            return Description;
        }

        /// <summary>
        /// Organizational system objects refuse new meta properties. The two methods that follow
        /// apply the same rule to classifications and proxy properties.
        /// </summary>
        public override bool AddMetaPropertyAllowed(MetaProperty mProperty)
        {
            return !IsOrganizationalSystemObject();

        }

        public override bool AddClassificationAllowed(MetaClass mClassification)
        {
            return !IsOrganizationalSystemObject();
        }

        public override bool AddMetaProxyPropertyAllowed(MetaProxyProperty mProperty)
        {
            return !IsOrganizationalSystemObject();
        }

        /// <summary>
        /// Stores the reference, not a copy. RelatedMetaProxyProperties and RelatesTo read it
        /// later.
        /// </summary>
        protected virtual void DefineMetaProxyProperties(List<MetaProxyPropertyInfo> metaProxyProperties)
        {
            m_metaProxyProperties = metaProxyProperties;
        }


        /// <summary>
        /// Starts from the code-defined list, or a new empty list when none was defined. For
        /// non-organizational objects it then appends base entries whose proxy property name is not
        /// already present. Names are compared without case: if "Color" was defined in code, a base
        /// "COLOR" is skipped, so code-defined entries win.
        /// </summary>
        protected override List<MetaProxyPropertyInfo> RelatedMetaProxyProperties()
        {
            List<MetaProxyPropertyInfo> relatedProperties = (m_metaProxyProperties != null) ? m_metaProxyProperties : new List<MetaProxyPropertyInfo>();

            if (!IsOrganizationalSystemObject())
            {
                foreach (MetaProxyPropertyInfo info in base.RelatedMetaProxyProperties())
                {
                    // Both names are lower-cased with the invariant culture before comparing, so
                    // names that differ only in case count as the same entry.
                    MetaProxyPropertyInfo p = relatedProperties.FirstOrDefault(i => i.ProxyProperty.Name.ToLowerInvariant() == info.ProxyProperty.Name.ToLowerInvariant());
                    if (p == null)
                    {
                        relatedProperties.Add(info);
                    }
                }
            }
            return relatedProperties;
        }

        /// <summary>
        /// The method Define defines the meta properties of a system defined classification.
        /// </summary>
        /// <param name="properties">The list of meta properties that define a system defined classification.</param>
        public virtual void DefineMetaProperties(CYVIVEXClassList<MetaProperty> properties)
        {
            // Keys the properties by Name and hands them to SetMetaProperties. A repeated name
            // makes Dictionary.Add throw ArgumentException, which is logged with code 100.
            // SetMetaProperties is then skipped, so nothing from the list is applied.
            try
            {
                Dictionary<string, MetaProperty> metaProperties = new Dictionary<string, MetaProperty>();
                foreach (MetaProperty p in properties)
                {
                    metaProperties.Add(p.Name, p);
                }
                SetMetaProperties(metaProperties);
            }
            catch (Exception exc)
            {
                CYVIVEXKernel.LogException(100, this, exc);
            }
        }

        /// <summary>
        /// Stores only the IDs; they are resolved later in InternalLoadMetaProperties. This
        /// overload and the list overload feed separate paths.
        /// </summary>
        public virtual void DefineMetaProperties(List<Guid> metaPropertyIds)
        {
            m_metaPropertyIds = metaPropertyIds;

        }

        /// <summary>
        /// Resolves the code-defined IDs in list order, then appends inherited properties for
        /// non-organizational objects. The returned flag reflects only the base load. It stays true
        /// for organizational objects, and failures among the code-defined IDs surface as
        /// exceptions instead.
        /// </summary>
        protected override bool InternalLoadMetaProperties(out CYVIVEXClassList<MetaProperty> mps)
        {
            bool success = true;

            CYVIVEXClassList<MetaProperty> properties = new CYVIVEXClassList<MetaProperty>();

            // add properties defined by system types
            if (m_metaPropertyIds != null)
            {
                foreach (Guid id in m_metaPropertyIds)
                {
                    // A missing ID throws KeyNotFoundException, and an object that is not a
                    // MetaProperty throws InvalidCastException, so one bad ID stops the whole
                    // load.
                    if (Environment.TryGetSystemObject(id, out BaseClass bc))
                    {
                        if (bc is MetaProperty mp)
                        {
                            properties.Add(mp);
                        }
                        else
                        {
                            throw new InvalidCastException("System object with ID '" + id.ToString() + "' is no meta property.");
                        }
                    }
                    else
                    {
                        throw new KeyNotFoundException("System meta property with ID '" + id.ToString() + "' couldn't be found.");
                    }
                }
            }
            // Organizational system objects get only their code-defined properties and inherit
            // nothing.
            if (!IsOrganizationalSystemObject())
            {
                //and all inherited properties
                success = base.InternalLoadMetaProperties(out CYVIVEXClassList<MetaProperty> baseProperties);
                // Code-defined properties are already in the list, so AddRangeUnique keeps them
                // ahead of the base entries and drops duplicates.
                properties.AddRangeUnique(baseProperties);
            }
            mps = properties;
            return success;
        }

        /// <summary>
        /// While the environment is initializing, a null relationship yields null instead of going
        /// to the base implementation.
        /// </summary>
        public override RelationData GetRelationDataObject(Relationship relationship, RelationalObject child)
        {
            if (Environment.IsInitializing() && relationship == null)
            {
                return null;
            }
            return base.GetRelationDataObject(relationship, child);
        }

        /// <summary>
        /// On the first read it resolves each classification ID through the data factory pool,
        /// using the METACLASS system object. IDs that do not come back as a MetaClass are skipped
        /// without error, and if the METACLASS system object is missing, no code-defined entries
        /// are added. Base classifications are then appended without duplicates, and the list is
        /// cached.
        /// </summary>
        public override CYVIVEXClassList<MetaClass> ClassificationInterfaces
        {
            get
            {
                lock (m_classificationsLock)
                {
                    if (m_classifications == null)
                    {
                        m_classifications = new CYVIVEXClassList<MetaClass>();
                        if (m_classificationIds != null)
                        {
                            if (Environment.TryGetSystemObject(SystemObjects.METACLASS, out BaseClass bc))
                            {
                                foreach (Guid id in m_classificationIds)
                                {
                                    // The cast throws InvalidCastException if the METACLASS system
                                    // object is not a MetaClass. The IsInPool result is not used.
                                    if (Environment.DataFactory.GetObjectFromPool((MetaClass)bc, id, out bool IsInPool) is MetaClass mc)
                                    {
                                        m_classifications.AddUnique(mc);
                                    }
                                }
                            }
                        }
                        m_classifications.AddRangeUnique(base.ClassificationInterfaces);
                    }
                    return m_classifications;
                }
            }
        }

        /// <summary>
        /// Per-instance lock that guards only the one-time build of m_classifications. After the
        /// build, callers share the same list instance.
        /// </summary>
        private object m_classificationsLock = new object();


        /// <summary>
        /// Must be called before the first ClassificationInterfaces read to affect its cached
        /// result. RelatesTo always reads the current IDs.
        /// </summary>
        public virtual void DefineClassifications(List<Guid> classificationIds)
        {
            m_classificationIds = classificationIds;
        }

        public virtual void SetSystemObject(SystemObjects value)
        {
            SystemObject = value;
        }

        /// <summary>
        /// Holds the default Guid until InitUidAndEnvironment runs.
        /// </summary>
        public override Guid UID
        {
            get => m_id;
        }

        /// <summary>
        /// Sets the ID and the environment together. Most members here dereference Environment, so
        /// this call has to come before they are used.
        /// </summary>
        public virtual void InitUidAndEnvironment(Guid uid, CYVIVEXEnvironment environment)
        {
            m_id = uid;
            SetEnvironment(environment);
        }
        /// <summary>
        /// Prefers the base meta class ID. If there is none, it uses the UID of the METAPROXY
        /// system object, and if that lookup fails it returns null.
        /// </summary>
        protected override Guid? GetMetaClassId()
        {
            Guid? metaClassId = base.GetMetaClassId();
            if(metaClassId.HasValue)
            {
                return new Guid?(metaClassId.Value);
            }
            return Environment.TryGetSystemObjectUID(SystemObjects.METAPROXY, out Guid metaProxyMetaClassId) ? new Guid?(metaProxyMetaClassId) : new Guid?();
        }

        /// <summary>
        /// Property IsSystemObject indicates that a system object is defined in an assembly.
        /// </summary>
        public override bool IsSystemObject
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Property CreationTimeStamp of the system object. This property is constant for all system objects.
        /// </summary>
        public override DateTime CreationTimeStamp
        {
            get
            {
                // Parses the same fixed string on every read, so every instance reports the same
                // value. UpdateTimeStamp returns this value as well.
                return DateTime.Parse("1973.10.06 00:00:00");
            }
        }

        /// <summary>
        /// Property UpdateTimeStamp of the system object. This property is constant for all system objects.
        /// </summary>
        public override DateTime UpdateTimeStamp
        {
            get
            {
                return CreationTimeStamp;
            }
        }

        /// <summary>
        /// Property Version of the system object.
        /// </summary>
        public override int Version
        {
            get
            {
                // Every instance reports version 0.
                return 0;
            }
        }

        /// <summary>
        /// Property Preload (unused).
        /// </summary>
        public override bool Preload
        {
            get
            {
                // Reads false; assigning any value throws NotSupportedException.
                return false;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Property RecordUpdateAllowed.
        /// </summary>
        public override bool RecordUpdateAllowed
        {
            get
            {
                // Returns false for every instance of this class.
                return false;
            }
        }


        /// <summary>
        /// Property Inheritance of the meta class.
        /// </summary>
        public override MetaClass Inheritance
        {
            // Plain auto-property. InheritanceUID returns null while it is unset.
            get;
            set;
        }

        public override Guid? InheritanceUID()
        {
            return Inheritance?.UID;
        }

        /// <summary>
        /// Empty override, so a reload request leaves all fields as they are.
        /// </summary>
        protected override void ReloadTemporaryData()
        {
        }

        /// <summary>
        /// Property MetaClass of the system object.
        /// </summary>
        public override MetaClass MetaClass
        {
            // Falls back to the METAPROXY system meta class when the base has none.
            // InitializePropertiesIfNecessary depends on this to create properties.
            get
            {
                MetaClass mc = base.MetaClass;
                if (mc == null)
                {
                    mc = Environment.GetSystemMetaClass(SystemObjects.METAPROXY);
                }
                return mc;
            }
        }


        /// <summary>
        /// Sets the property TargetType (public setter for internal use)
        /// </summary>
        public void SetTargetType(MetaClass mc)
        {
            // This is the only way to set the target type, because the TargetType setter ignores
            // its value.
            m_targetType = mc;
        }

        /// <summary>
        /// Gets the property TargetType.
        /// </summary>
        public override MetaClass TargetType
        {
            get
            {
                return m_targetType;
            }

            // Discards the value without error; use SetTargetType instead.
            set
            {
            }
        }

        /// <summary>
        /// The property ProxyType is always ProxyType.StandardProxy.
        /// </summary>
        public override ProxyType ProxyType
        {
            get
            {
                // Fixed value; the setter throws NotSupportedException.
                return ProxyType.StandardProxy;
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The property DeleteStatus equals always DeleteStatus.NotDeleted
        /// </summary>
        public override DeleteStatus DeleteStatus
        {
            get
            {
                // Fixed value; the setter throws NotSupportedException.
                return DeleteStatus.NotDeleted;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        protected override bool TryGetPropertyByID(int id, out BaseProperty property)
        {
            // Builds the property list first, so a lookup made before any Properties read still
            // finds the values from code.
            InitializePropertiesIfNecessary();
            return base.TryGetPropertyByID(id, out property);
        }

        public override CYVIVEXPropertyList<BaseProperty> Properties
        {
            get
            {
                // The first read after initialization fills and locks the properties. Reads during
                // initialization return the base list unfilled.
                InitializePropertiesIfNecessary();
                return base.Properties;
            }
        }


        /// <summary>
        /// Brings data up to date by calling Definition properties.
        /// Sets all properties according to its definition if this method is called for the first time.
        /// </summary>
        private void InitializePropertiesIfNecessary()
        {
            // Runs at most once and only when Environment is set and not initializing. A null
            // Environment makes the ?? give true, so the load is skipped and retried later. The
            // flag is set before filling, so any call that comes back in during the fill returns
            // at once.
            if (!m_propertiesLoaded && !(Environment?.IsInitializing() ?? true))
            {
                m_propertiesLoaded = true;

                // MetaClass falls back to the METAPROXY system meta class, so a list can be
                // created even without an assigned meta class.
                CYVIVEXPropertyList<BaseProperty> properties = this.MetaClass.CreateAllProperties();

                foreach (BaseProperty p in properties)
                {
                    // Each property whose system string ID matches a known field gets that field's
                    // value and is locked against change. Properties with no match stay
                    // uninitialized until FillUnloadedProperties gives them defaults.
                    if (SystemStrings.NAME == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(Name);

                        p.Lock();
                    }
                    else if (SystemStrings.NAMESPACE == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(Namespace);
                        p.Lock();
                    }
                    else if (SystemStrings.DESCRIPTION == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(Description);

                        // Index i is treated as language ID i. For example, with IndexCount 3,
                        // indexes 0, 1 and 2 receive InternationalDescription(0), (1) and (2).
                        for (int i = 0; i < p.MetaProperty.IndexCount; i++)
                        {
                            p.InitSetIndexValue(i, InternationalDescription(i));
                        }
                        p.Lock();
                    }
                    else if (SystemStrings.DELSTATUS == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue((int)DeleteStatus);
                        p.Lock();
                    }
                    else if (SystemStrings.INHERIT == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(InheritanceUID());
                        p.Lock();
                    }
                    else if (SystemStrings.PROXY_TYPE == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue((int)ProxyType);
                        p.Lock();
                    }
                    else if (SystemStrings.TARGETTYPE == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(TargetType?.UID);
                        p.Lock();
                    }
                    else if (SystemStrings.CLASSTYPE == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue((int)ClassType);
                        p.Lock();
                    }
                    else if (SystemStrings.DISPLAYOBJECTMETACLASS == p.MetaProperty.SystemStringID)
                    {
                        // DefaultDisplayObjectMetaClass is dereferenced directly, so this needs
                        // the METACLASS_DISPLAYDATA system meta class to exist.
                        p.InitSetValue(DefaultDisplayObjectMetaClass.UID);
                        p.Lock();
                    }
                    else if (SystemStrings.PRELOAD == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(Preload);
                        p.Lock();
                    }
                    else if (SystemStrings.MODULE == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(Module?.UID);
                        p.Lock();
                    }
                }
                // Adds the filled list in one call, with the flag set to true.
                InitializeAndAddProperties(properties, true);
            }
        }


        /// <summary>
        /// Brings data up to date by calling Definition properties
        /// </summary>
        protected override void FillUnloadedProperties()
        {
            // Acts only after the lazy load has run. After the base fill, every property still
            // uninitialized gets its default value, and init mode is closed. The Properties read
            // here does not rebuild, because the loaded flag is already set.
            if (m_propertiesLoaded)
            {
                base.FillUnloadedProperties();

                CYVIVEXPropertyList<BaseProperty> properties = Properties.NotInitializedProperties();
                properties.InitSetDefaultValue();
                properties.CloseInitMode();
            }
        }
        /// <summary>
        /// Property IsNewInstance indicates if object was yet persisted in data layer. Always returns false.
        /// </summary>
        public override bool IsNewInstance
        {
            get
            {
                // Reads false; the internal setter ignores assignments.
                return false;
            }
            internal set
            {
            }
        }
        public override bool IsSaved()
        {
            // Defers to the base implementation with no added behaviour.
            return base.IsSaved();
        }
        public override bool IsDeleted
        {
            get
            {
                // Reads false; the class has no delete state to report.
                return false;
            }
        }

        protected override bool ObjectDeleteAllowed()
        {
            // Deletion is refused for every instance of this class.
            return false;
        }

        /// <summary>
        /// Branches on the kind of relation, and only the base calls receive the comparer. Meta
        /// property relations return MetaProperties. Classification relations resolve the IDs again
        /// instead of using the ClassificationInterfaces cache. Proxy property relations return the
        /// code-defined proxy properties. Any other relation goes to the base class.
        /// </summary>
        public override CYVIVEXClassList<RelationalObject> RelatesTo(Relationship relation, IComparer<BaseClass> comparer)
        {
            CYVIVEXClassList<RelationalObject> relatedObjects = new CYVIVEXClassList<RelationalObject>();

            if (RelationIsMetaPropertyRelation(relation))
            {
                relatedObjects.AddRange(MetaProperties.ToList());
            }
            else if (RelationIsClassificationRelation(relation))
            {
                if (m_classificationIds != null)
                {
                    if (Environment.TryGetSystemObject(SystemObjects.METACLASS, out BaseClass bc))
                    {
                        foreach (Guid id in m_classificationIds)
                        {
                            if (Environment.DataFactory.GetObjectFromPool((MetaClass)bc, id, out bool IsInPool) is MetaClass mc)
                            {
                                relatedObjects.AddUnique(mc);
                            }
                        }
                    }
                }
                // Organizational objects return only the code-defined classifications.
                if (!IsOrganizationalSystemObject())
                {
                    relatedObjects.AddRangeUnique(base.RelatesTo(relation, comparer));
                }
            }
            else if (RelationIsMetaProxyPropertyRelation(relation))
            {
                if (m_metaProxyProperties != null)
                {
                    // Entries are added without a uniqueness check, so repeats within the
                    // code-defined list remain. Only the base results that follow are
                    // de-duplicated.
                    relatedObjects.AddRange(m_metaProxyProperties.Select(info => info.ProxyProperty));
                }
                if (!IsOrganizationalSystemObject())
                {
                    relatedObjects.AddRangeUnique(base.RelatesTo(relation, comparer));
                }
            }
            else
            {
                CYVIVEXClassList<RelationalObject> objects = base.RelatesTo(relation, comparer);
                relatedObjects.AddRange(objects);
            }

            return relatedObjects;
        }

        /// <summary>
        /// Looks up the module on every read, through the MODULE system meta class and m_moduleId.
        /// It returns null when no ID is set or the object is not a CYVIVEXModule. The setter keeps
        /// only the UID.
        /// </summary>
        public override CYVIVEXModule Module
        {
            get
            {
                return m_moduleId.HasValue ? Environment.CYVIVEXDataFactory().GetBaseObject(Environment.GetSystemMetaClass(SystemObjects.MODULE), m_moduleId.Value) as CYVIVEXModule : null;
            }
            set
            {
                SetModuleId(value == null ? new Guid?() : value.UID);
            }
        }
        /// <summary>
        /// Sets the ID directly; a null ID makes Module return null.
        /// </summary>
        public void SetModuleId(Guid? id)
        {
            m_moduleId = id;
        }

        public override MetaClass DefaultDisplayObjectMetaClass
        {
            get
            {
                // Ignores any stored value and returns the METACLASS_DISPLAYDATA system meta
                // class.
                return Environment.GetSystemMetaClass(SystemObjects.METACLASS_DISPLAYDATA);
            }
        }

        #region Working with default data
        /// <summary>
        /// Set to true by InitializePropertiesIfNecessary and never reset here, so the property
        /// values are built only once.
        /// </summary>
        private bool m_propertiesLoaded;
        #endregion
    }

    /// <summary>
    /// Meta proxy property defined in code. It keeps its definition in private fields and follows
    /// the same lazy, locked property fill as SystemDesignMetaProxy, with more fields to copy.
    /// </summary>
    public class SystemDesignMetaProxyProperty : MetaProxyProperty
    {
        /// <summary>
        /// Convenience constructor for string properties. It chains to the main constructor with
        /// PropertyTypes.String and then sets the length, which leaves both reference import and
        /// export UIDs null.
        /// </summary>
        public SystemDesignMetaProxyProperty(CYVIVEXEnvironment environment, Guid id, string name, string nameSpace, int stringLen, Guid impSysMpUid, Guid expSysMpUid)
        : this(environment, id, name, nameSpace, PropertyTypes.String, impSysMpUid, expSysMpUid)
        {
            m_strLen = stringLen;
        }



        #region Private class members

        private string m_name = "";
        private string m_namespace = "";
        private string m_description = "";
        private PropertyTypes m_type = PropertyTypes.undefined;
        /// <summary>
        /// Reported by StringLen; changed only by this constructor or SetStringLen.
        /// </summary>
        private int m_strLen = 0;
        private bool m_multiLanguage = false;
        private Guid? m_referenceID = null;
        private Guid? m_unitItemID = null;
        /// <summary>
        /// When set, this object takes precedence over m_selectiveList in the SelectiveList getter.
        /// </summary>
        private SelectiveList m_selectiveListObject;
        private Guid m_selectiveList = System.Guid.Empty;
        /// <summary>
        /// Used by IndexKeys only when MultiLanguage is false.
        /// </summary>
        private string[] m_keys = null;
        /// <summary>
        /// Used by IndexCount only when the property is neither MultiLanguage nor running with
        /// SystemEnabled.
        /// </summary>
        private int m_idxCount = 0;
        /// <summary>
        /// Starts at int.MaxValue until OrderID is assigned.
        /// </summary>
        private int m_orderid = int.MaxValue;
        /// <summary>
        /// Cache filled by CategorySelectiveList after a successful lookup.
        /// </summary>
        private SelectiveList m_categorySelectiveList = null;

        /// <summary>
        /// Buffer for the description text from Environment.GetDescription; see the Description
        /// getter for when it is reused.
        /// </summary>
        private string m_bufferedDescription;

        private MetaClass m_metaAttribute;

        /// <summary>
        /// Import and export meta property UIDs, fixed at construction. The public setters ignore
        /// assignments.
        /// </summary>
        Guid? m_impSysMpUid = null;
        Guid? m_impRefSysMpUid = null;
        Guid? m_expSysMpUid = null;
        Guid? m_expRefSysMpUid = null;

        /// <summary>
        /// Set to true once the lazy property fill has run; nothing here resets it.
        /// </summary>
        private bool m_propertiesLoaded;

        #endregion

        #region implements BaseClass


        public override Guid UID
        {
            get { return m_myID; }
        }
        private Guid m_myID = System.Guid.Empty;

        /// <summary>
        /// Runs both environment uniqueness checks before any field is stored. Calling with a null
        /// environment fails on the first line.
        /// </summary>
        public SystemDesignMetaProxyProperty(CYVIVEXEnvironment environment, Guid id, string name, string nameSpace, PropertyTypes type,
                                 Guid impSysMpUid, Guid expSysMpUid, Guid? impRefSysMpUid = null, Guid? expRefSysMpUid = null)
        {
            environment.CheckIfIdIsUnique(id);
            environment.CheckIfProxyPropertyIdsAreUnique(impSysMpUid, impRefSysMpUid, expSysMpUid, expRefSysMpUid);

            SetEnvironment(environment);
            m_myID = id;
            m_name = name;
            m_namespace = nameSpace;
            m_type = type;
            m_impSysMpUid = impSysMpUid;
            m_impRefSysMpUid = impRefSysMpUid;
            m_expSysMpUid = expSysMpUid;
            m_expRefSysMpUid = expRefSysMpUid;

        }
        /// <summary>
        /// Null or empty names read as "".
        /// </summary>
        public override string Name
        {
            get
            {
                return string.IsNullOrEmpty(m_name) ? "" : m_name;
            }

            set
            {
                m_name = value;
            }
        }

        public override string Namespace
        {
            get
            {
                return string.IsNullOrEmpty(m_namespace) ? "" : m_namespace;
            }

            set
            {
                m_namespace = value;
            }
        }

        /// <summary>
        /// This differs from the meta proxy: it needs a LanguageManager, and it queries again
        /// whenever the buffer is empty or m_description is non-empty. With a non-empty coded
        /// description, every read calls GetDescription. The buffer is reused only when
        /// m_description is empty and an earlier lookup filled it.
        /// </summary>
        public override string Description
        {
            get
            {
                string s = m_description;
                if (Environment != null && Environment.LanguageManager != null)
                {
                    if (string.IsNullOrEmpty(m_bufferedDescription) || !string.IsNullOrEmpty(s))
                    {
                        return m_bufferedDescription = Environment.GetDescription(ID, s, -1);
                    }
                    return m_bufferedDescription;
                }
                return s;
            }

            set
            {
                m_description = value;
            }
        }

        /// <summary>
        /// Fixed by the constructor; there is no setter.
        /// </summary>
        public override PropertyTypes PropertyType
        {
            get
            {
                return m_type;
            }
        }

        public override int StringLen
        {
            get
            {
                return m_strLen;
            }
        }

        /// <summary>
        /// Changes the value StringLen reports. A property list that is already filled and locked
        /// keeps the old value.
        /// </summary>
        public void SetStringLen(int strLen)
        {
            m_strLen = strLen;
        }

        /// <summary>
        /// The getter returns the constructor value, and the setter discards assignments. The same
        /// applies to the three UID properties that follow.
        /// </summary>
        public override Guid? ImportSystemMetaPropertyUid
        {
            get
            {
                return m_impSysMpUid;
            }

            set
            {
            }
        }

        public override Guid? ImportReferenceSystemMetaPropertyUid
        {
            get
            {
                return m_impRefSysMpUid;
            }

            set
            {
            }
        }

        public override Guid? ExportSystemMetaPropertyUid
        {
            get
            {
                return m_expSysMpUid;
            }

            set
            {
            }
        }

        public override Guid? ExportReferenceSystemMetaPropertyUid
        {
            get
            {
                return m_expRefSysMpUid;
            }

            set
            {
            }
        }

        /// <summary>
        /// Changes how IndexKeys and IndexCount behave. Assigning IndexKeys while this is true
        /// throws.
        /// </summary>
        public void SetMultiLanguage(bool value)
        {
            m_multiLanguage = value;
        }
        public override bool MultiLanguage
        {
            get
            {
                return m_multiLanguage;
            }
        }
        public override Guid? MetaReferenceId
        {
            get
            {
                return m_referenceID;
            }
        }
        /// <summary>
        /// Keeps only the UID of the given object, or null when the object is null.
        /// </summary>
        protected override void SetMetaReference(BaseClass value)
        {
            m_referenceID = value == null ? new Guid?() : value.UID;
        }
        /// <summary>
        /// Resolved only when the system is enabled and an ID other than Guid.Empty is stored. It
        /// is looked up through the UNITITEM system meta class on every read and returns null in
        /// all other cases.
        /// </summary>
        public override UnitItem UnitItem
        {
            get
            {
                if (Environment.SystemEnabled)
                {
                    if (m_unitItemID.HasValue && m_unitItemID.Value != System.Guid.Empty)
                    {
                        MetaClass mc = Environment.GetSystemMetaClass(SystemObjects.UNITITEM);
                        return Environment.CYVIVEXDataFactory().GetBaseObject(mc, this.m_unitItemID.Value) as UnitItem;
                    }
                }
                return null;
            }

            set
            {
                m_unitItemID = value == null ? new Guid?() : value.UID;
            }
        }
        /// <summary>
        /// Sets the ID directly; the UnitItem setter does the same from an object.
        /// </summary>
        public void SetUnitItemID(Guid? id)
        {
            m_unitItemID = id;
        }

        /// <summary>
        /// An object set here is returned directly by SelectiveList, ahead of any ID.
        /// </summary>
        public virtual void SetSelectiveList(SelectiveList list)
        {
            m_selectiveListObject = list;
        }
        /// <summary>
        /// Used only when no list object is set and the system is enabled.
        /// </summary>
        public virtual void SetSelectiveList(Guid id)
        {
            m_selectiveList = id;
        }

        /// <summary>
        /// MetaReference is set to null first, and the ID is written afterwards, so m_referenceID
        /// ends as the given ID whatever that setter writes.
        /// </summary>
        public virtual void SetMetaReferenceID(Guid id)
        {
            MetaReference = null;
            m_referenceID = id;
        }

        /// <summary>
        /// Returns the stored object first. Otherwise it looks up the ID through the data factory
        /// and returns null when the system is disabled, no ID is set, or the found object is not a
        /// SelectiveList.
        /// </summary>
        public override SelectiveList SelectiveList
        {
            get
            {
                if (m_selectiveListObject != null)
                {
                    return m_selectiveListObject;
                }
                if (Environment.SystemEnabled && m_selectiveList != System.Guid.Empty)
                {
                    BaseClass list = Environment.CYVIVEXDataFactory().GetBaseObject(SelectiveList.SystemMetaClass(Environment), m_selectiveList);
                    if (list != null && list is SelectiveList)
                    {
                        return (SelectiveList)list;
                    }
                }
                return null;
            }
        }



        public override DateTime UpdateTimeStamp
        {
            get
            {
                // Reports the current time on each read, so two reads can differ;
                // CreationTimeStamp behaves the same way.
                return DateTime.Now;
            }
        }

        public override DateTime CreationTimeStamp
        {
            get
            {
                return DateTime.Now;
            }
        }

        public override int Version
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// A multi-language property takes its keys from the base class, and the setter throws for
        /// it. Any other property uses m_keys, which is null until assigned.
        /// </summary>
        public override string[] IndexKeys
        {
            get
            {
                if (MultiLanguage)
                {
                    return base.IndexKeys;
                }
                return m_keys;
            }

            set
            {
                if (MultiLanguage)
                {
                    throw new NotSupportedException();
                }
                m_keys = value;
            }
        }
        /// <summary>
        /// Uses m_idxCount only when the property is neither MultiLanguage nor SystemEnabled;
        /// otherwise it defers to the base. For example, with SystemEnabled true, assigning 5 is
        /// ignored and the base count is returned.
        /// </summary>
        public override int IndexCount
        {
            get
            {
                return (!MultiLanguage && !Environment.SystemEnabled) ? m_idxCount : base.IndexCount;
            }
            set
            {
                if (!MultiLanguage && !Environment.SystemEnabled)
                {
                    m_idxCount = value;
                }
            }
        }
        /// <summary>
        /// Property OrderID of the property.
        /// </summary>
        public override int OrderID
        {
            get
            {
                return m_orderid;
            }
            set
            {
                m_orderid = value;
            }
        }

        /// <summary>
        /// Fixed at NotDeleted; the setter throws NotSupportedException.
        /// </summary>
        public override DeleteStatus DeleteStatus
        {
            get
            {
                return DeleteStatus.NotDeleted;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        protected override bool TryGetPropertyByID(int id, out BaseProperty property)
        {
            // Triggers the one-time property fill before the base lookup.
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
        /// Brings data up to date by calling Definition properties.
        /// Sets all properties according to its definition if this method is called for the first time.
        /// </summary>
        private void InitializePropertiesIfNecessary()
        {
            // Uses the same once-only guard as the meta proxy. The null environment and
            // initializing cases skip the fill so it can run later.
            if (!m_propertiesLoaded && !(Environment?.IsInitializing() ?? true))
            {
                m_propertiesLoaded = true;

                CYVIVEXPropertyList<BaseProperty> properties = this.MetaClass.CreateAllProperties();

                foreach (BaseProperty p in properties)
                {
                    if (SystemStrings.NAME == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(Name);

                        p.Lock();
                    }
                    else if (SystemStrings.NAMESPACE == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(Namespace);
                        p.Lock();
                    }
                    else if (SystemStrings.DESCRIPTION == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(Description);

                        // Index i receives the description for language ID i, up to the meta
                        // property's IndexCount.
                        for (int i = 0; i < p.MetaProperty.IndexCount; i++)
                        {
                            p.InitSetIndexValue(i, InternationalDescription(i));
                        }
                        p.Lock();
                    }
                    else if (SystemStrings.DELSTATUS == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue((int)DeleteStatus);
                        p.Lock();
                    }
                    else if (SystemStrings.TYPE == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue((int)PropertyType);
                        p.Lock();
                    }
                    else if (SystemStrings.REFERENCE == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(MetaReferenceId);
                        p.Lock();
                    }
                    else if (SystemStrings.BYTESTREAMTYPE == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue((int)ByteStreamType);
                        p.Lock();
                    }
                    else if (SystemStrings.INDEXTYPE == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue((int)IndexType);
                        p.Lock();
                    }
                    else if (SystemStrings.CATEGORY == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(Category);
                        p.Lock();
                    }
                    else if (SystemStrings.INITIALVALUE == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(this.InitialValue);
                        // Copies each initial index value to the same index position.
                        // DefaultIndexValues below follows the same rule.
                        for (int i = 0; i < this.InitialIndexValues.Length; i++)
                        {
                            p.InitSetIndexValue(i, InitialIndexValues[i]);
                        }
                        p.Lock();
                    }
                    else if (SystemStrings.DEFAULTVALUE == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(this.DefaultValue);
                        for (int i = 0; i < this.DefaultIndexValues.Length; i++)
                        {
                            p.InitSetIndexValue(i, DefaultIndexValues[i]);
                        }
                        p.Lock();
                    }
                    else if (SystemStrings.FORMAT == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(FormatString);
                        p.Lock();
                    }
                    else if (SystemStrings.METAATTRIBUTE == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(MetaAttribute?.UID);
                        p.Lock();
                    }
                    else if (SystemStrings.SERIALIZE == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(Serialize);
                        p.Lock();
                    }
                    else if (SystemStrings.UNITITEM == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(this.UnitItem?.UID);
                        p.Lock();
                    }
                    else if (SystemStrings.SELECTIVELIST == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(this.SelectiveList?.UID);
                        p.Lock();
                    }
                    else if (SystemStrings.INDEXCOUNT == p.MetaProperty.SystemStringID)
                    {
                        // Records the IndexCount seen at the first load. Later changes to
                        // MultiLanguage or SystemEnabled do not reach this locked value.
                        p.InitSetValue(this.IndexCount);
                        p.Lock();
                    }
                    else if (SystemStrings.INDEXKEYS == p.MetaProperty.SystemStringID)
                    {
                        // The key array is turned into one string by AssembleIndexKeysString
                        // before it is stored.
                        p.InitSetValue(this.AssembleIndexKeysString(this.IndexKeys));
                        p.Lock();
                    }
                    else if (SystemStrings.MULTILANGUAGE == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(this.MultiLanguage);
                        p.Lock();
                    }
                    else if (SystemStrings.STRLEN == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(StringLen);
                        p.Lock();
                    }
                    else if (SystemStrings.ORDER == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(OrderID);
                        p.Lock();
                    }
                    else if (SystemStrings.IMP_SYSMP_UID == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(ImportSystemMetaPropertyUid);
                        p.Lock();
                    }
                    else if (SystemStrings.IMP_REF_SYSMP_UID == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(ImportReferenceSystemMetaPropertyUid);
                        p.Lock();
                    }
                    else if (SystemStrings.EXP_SYSMP_UID == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(ExportSystemMetaPropertyUid);
                        p.Lock();
                    }
                    else if (SystemStrings.EXP_REF_SYSMP_UID == p.MetaProperty.SystemStringID)
                    {
                        p.InitSetValue(ExportReferenceSystemMetaPropertyUid);
                        p.Lock();
                    }

                }
                // Adds the filled list in one call, with the flag set to true, the same way as the
                // meta proxy.
                InitializeAndAddProperties(properties, true);
            }
        }


        /// <summary>
        /// Brings data up to date by calling Definition properties
        /// </summary>
        protected override void FillUnloadedProperties()
        {
            // Runs only after the lazy fill has run. Properties that are still uninitialized get
            // default values, and init mode is closed.
            if (m_propertiesLoaded)
            {
                base.FillUnloadedProperties();

                CYVIVEXPropertyList<BaseProperty> properties = Properties.NotInitializedProperties();
                properties.InitSetDefaultValue();
                properties.CloseInitMode();
            }
        }
        /// <summary>
        /// Property IsNewInstance indicates if object was yet persisted in data layer. Always returns false.
        /// </summary>
        public override bool IsNewInstance
        {
            get
            {
                // Reads false; the internal setter ignores assignments.
                return false;
            }
            internal set
            {
            }
        }
        public override bool IsSaved()
        {
            return base.IsSaved();
        }
        public override bool IsDeleted
        {
            get
            {
                return false;
            }
        }

        protected override bool ObjectDeleteAllowed()
        {
            return false;
        }

        public override bool IsSystemProperty
        {
            get
            {
                // Marks every instance as a system property.
                return true;
            }
        }

        /// <summary>
        /// Override property IsSignature to identify systemobject in order to prevent changes.
        /// </summary>
        public override bool IsSignature
        {
            get
            {
                // An empty name is never a signature; otherwise Environment.IsSignatureName
                // decides.
                return (Name.Length > 0) && Environment.IsSignatureName(Name);
            }
        }

        /// <summary>
        /// Looks up the SYSLIST_CATEGORY_PROPERTY system object and caches it only when it is a
        /// SelectiveList. A failed lookup is tried again on the next call.
        /// </summary>
        private SelectiveList CategorySelectiveList()
        {
            if (m_categorySelectiveList == null)
            {
                BaseClass bc = null;
                if (Environment.TryGetSystemObject(SystemObjects.SYSLIST_CATEGORY_PROPERTY, out bc))
                {
                    if (bc is SelectiveList)
                    {
                        m_categorySelectiveList = (SelectiveList)bc;
                    }
                }
            }
            return m_categorySelectiveList;
        }

        /// <summary>
        /// Returns the first item in the category list whose Value equals Category, compared with
        /// Equals. With no list or no match it defers to the base. The setter ignores assignments.
        /// </summary>
        public override SelectiveItem CategoryObject
        {
            get
            {
                SelectiveList list = CategorySelectiveList();
                if (list != null)
                {
                    foreach (SelectiveItem item in list.SelectiveItems)
                    {
                        if (item.Value.Equals(Category))
                        {
                            return item;
                        }
                    }
                }
                return base.CategoryObject;
            }

            set
            {
            }
        }

        /// <summary>
        /// Reads 0 for every instance, and assignments are ignored, so CategoryObject always
        /// matches against 0.
        /// </summary>
        public override int Category
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }


        /// <summary>
        /// Property IsSystemObject indicates that a system object is defined in an assembly.
        /// </summary>
        public override bool IsSystemObject
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region external use


        /// <summary>
        /// Internal auto-property with no use inside this class.
        /// </summary>
        internal bool IsSortedItemProperty
        {

            get;

            set;
        }
        /// <summary>
        /// Public entry point to the base SetMetaClassId; MetaClass reads the result through
        /// base.MetaClass.
        /// </summary>
        public void SetMetaClassId(Guid? metaClassId)
        {
            base.SetMetaClassId(metaClassId);
        }


        /// <summary>
        /// Property MetaClass of the system object.
        /// </summary>
        public override MetaClass MetaClass
        {
            // Falls back to the METAPROXYPROPERTY system meta class when no meta class ID leads to
            // one.
            get
            {
                MetaClass mc = base.MetaClass;
                if (mc == null)
                {
                    return Environment.GetSystemMetaClass(SystemObjects.METAPROXYPROPERTY);
                }
                return mc;
            }
        }
        /// <summary>
        /// Unlike the meta proxy, this passes "" as the fallback and returns "" when the lookup
        /// cannot run or fails, instead of falling back to Description.
        /// </summary>
        public override string InternationalDescription(int languageID)
        {
            return (
                Environment != null
                && Environment.LanguageManager != null
                && Environment.LanguageManager.TryGetLocalizedDescription(this.ID, out string s, languageID, "")
                ) ? s : "";
        }

        /// <summary>
        /// Plain stored value; its UID is copied into the METAATTRIBUTE property at first load.
        /// </summary>
        public override MetaClass MetaAttribute
        {
            get
            {
                return m_metaAttribute;
            }
            set
            {
                m_metaAttribute = value;
            }
        }
        /// <summary>
        /// ByteStreamType and IndexType are auto-properties whose values are copied into locked
        /// properties at the first load.
        /// </summary>
        public override ByteStreamTypes ByteStreamType
        {
            get;
            set;
        }

        public override PropertyIndexTypes IndexType
        {
            get;
            set;
        }

        /// <summary>
        /// Reads ValueTypes.Standard; the setter ignores assignments.
        /// </summary>
        public override ValueTypes ValueType
        {
            get
            {
                return ValueTypes.Standard;
            }
            set
            {
            }
        }
        #endregion

        /// <summary>
        /// Static and not read-only, so an assignment anywhere changes the value for all users.
        /// </summary>
        public static string METAPROPERTY_DEFAULT_DESCRIPTION = "MetaProxyProperty";
    }
}
