/*
 * Defines a meta property whose whole definition is held in memory and built in code, not loaded
 * as stored content. Factory methods resolve a name, choose or generate an ID, pick the typed or
 * string-length constructor and set the order. Each constructor checks the ID with the environment
 * before storing fields. Lifecycle members always report a saved, undeletable object at version 0.
 * On first access to Properties or a property lookup, once the environment has finished
 * initializing, it builds its property list from its meta class, copies its own fields into those
 * properties and locks them. Unit item and selective list are kept as GUIDs and resolved through
 * the data factory on each read.
 */
using System;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
    public class SystemDesignMetaProperty : SystemMetaProperty
    {
        #region constructors

        /// <summary>
        /// Namespace returns this whenever the stored namespace is null or empty, so any
        /// constructor without a namespace argument reports it.
        /// </summary>
        public const string DEFAULT_SYSTEM_NAMESPACE = "System.MetaProperty";

        /// <summary>
        /// Looks up the text for the SystemStrings key in the environment; if the lookup fails it
        /// returns null and creates nothing. It passes a string length of 0, so the typed
        /// constructor is used and the type argument is kept.
        /// </summary>
        public static SystemDesignMetaProperty CreateSystemDesignMetaProperty(CYVIVEXEnvironment environent, PropertyTypes type, SystemStrings name, System.Guid? uid, bool multiLang, int orderID)
        {
            string theName;
            if (environent.TryGetSystemString(name, out theName))
            {
                return InternalCreateSystemDesignMetaProperty(environent, theName, null, uid, type, multiLang, 0, orderID);
            }
            return null;
        }

        /// <summary>
        /// Same lookup and null-on-failure rule as the overload above, but with an explicit
        /// namespace; a null or empty one still reads back as DEFAULT_SYSTEM_NAMESPACE.
        /// </summary>
        public static SystemDesignMetaProperty CreateSystemDesignMetaProperty(CYVIVEXEnvironment environent, PropertyTypes type, SystemStrings name, string nameSpace, System.Guid? uid, bool multiLang, int orderID)
        {
            string theName;
            if (environent.TryGetSystemString(name, out theName))
            {
                return InternalCreateSystemDesignMetaProperty(environent, theName, nameSpace, uid, type, multiLang, 0, orderID);
            }
            return null;
        }

        /// <summary>
        /// The name text is used as given with no lookup, so this overload never returns null for
        /// an unknown name.
        /// </summary>
        public static SystemDesignMetaProperty CreateSystemDesignMetaProperty(CYVIVEXEnvironment environment, PropertyTypes type, string name, System.Guid? uid, bool multiLang = false, int orderID = 0)
        {
            return InternalCreateSystemDesignMetaProperty(environment, name, null, uid, type, multiLang, 0, orderID);
        }

        public static SystemDesignMetaProperty CreateSystemDesignMetaProperty(CYVIVEXEnvironment environment, PropertyTypes type, string name, string nameSpace, System.Guid? uid, bool multiLang = false, int orderID = 0)
        {
            return InternalCreateSystemDesignMetaProperty(environment, name, nameSpace, uid, type, multiLang, 0, orderID);
        }

        /// <summary>
        /// With stringLen 0 or less the typed constructor is chosen with PropertyTypes.StringType,
        /// so the result is still a string property, only with StringLen left at 0.
        /// </summary>
        public static SystemDesignMetaProperty CreateStringSystemDesignMetaProperty(CYVIVEXEnvironment environent, SystemStrings name, Guid uid, bool multiLang, int orderID, int stringLen)
        {
            string theName;
            if (environent.TryGetSystemString(name, out theName))
            {
                return InternalCreateSystemDesignMetaProperty(environent, theName, null, uid, PropertyTypes.StringType, multiLang, stringLen, orderID);
            }
            return null;
        }

        public static SystemDesignMetaProperty CreateStringSystemDesignMetaProperty(CYVIVEXEnvironment environent, SystemStrings name, string nameSpace, Guid uid, bool multiLang, int orderID, int stringLen)
        {
            string theName;
            if (environent.TryGetSystemString(name, out theName))
            {
                return InternalCreateSystemDesignMetaProperty(environent, theName, nameSpace, uid, PropertyTypes.StringType, multiLang, stringLen, orderID);
            }
            return null;
        }

        public static SystemDesignMetaProperty CreateStringSystemDesignMetaProperty(CYVIVEXEnvironment environent, String name, string nameSpace, Guid uid, bool multiLang, int orderID, int stringLen)
        {
            return InternalCreateSystemDesignMetaProperty(environent, name, nameSpace, uid, PropertyTypes.StringType, multiLang, stringLen, orderID);
        }

        /// <summary>
        /// Shared worker behind every public factory; all of them meet here, so ID choice,
        /// constructor choice and order handling are the same for each path.
        /// </summary>
        private static SystemDesignMetaProperty InternalCreateSystemDesignMetaProperty(CYVIVEXEnvironment environent, string propertyName, string nameSpace, System.Guid? uid, PropertyTypes type, bool multiLang, int stringLen, int orderID)
        {
            System.Guid id;
            // A null or Guid.Empty uid gets a fresh random ID. For example, passing Guid.Empty
            // twice yields two different IDs, so Empty cannot be used to pin an identity.
            if (!uid.HasValue || uid.Equals(System.Guid.Empty))
            {
                id = Guid.NewGuid();
            }
            else
            {
                id = uid.Value;
            }
            SystemDesignMetaProperty mp = null;
            // A positive length picks the string constructor, which forces StringType and ignores
            // the type argument; for example, type Integer with stringLen 50 gives a string
            // property of length 50.
            if (stringLen > 0)
            {
                mp = new SystemDesignMetaProperty(environent, id, propertyName, nameSpace, stringLen, multiLang);
            }
            else
            {
                mp = new SystemDesignMetaProperty(environent, id, propertyName, nameSpace, type, multiLang);
            }
            // Only multi-language properties read the Languages setting. Convert.ToInt32 throws on
            // non-numeric text, and if the setting is missing the index count is left as it is.
            if (multiLang)
            {
                String sLanguages = "";
                if (environent.TryGetSystemSetting(SystemSettings.Languages, out sLanguages))
                {
                    int languageCount = Convert.ToInt32(sLanguages);
                    mp.IndexCount = languageCount;
                }
            }
            // The order is applied on every factory path; objects built straight through a
            // constructor keep the int.MaxValue default.
            mp.OrderID = orderID;
            return mp;
        }

        /// <summary>
        /// Returns the ID fixed at construction; nothing in this class changes it afterwards.
        /// </summary>
        public override System.Guid UID
        {
            get { return m_myID; }
        }

        private string m_name = "";
        private string m_namespace = "";
        private string m_description = "";
        private System.Guid m_myID = System.Guid.Empty;
        /// <summary>
        /// Guid.Empty means no selective list; the SelectiveList getter treats Empty as absent.
        /// </summary>
        private System.Guid m_selectiveList = System.Guid.Empty;
        /// <summary>
        /// Until OrderID is set, it reports int.MaxValue.
        /// </summary>
        private int m_orderid = int.MaxValue;

        //simple property, optional relation on metadata class
        public SystemDesignMetaProperty(CYVIVEXEnvironment environment, System.Guid id, string name, PropertyTypes type, bool multiLanguage)
        {
            // The uniqueness check runs before the environment is attached or any field is set.
            environment.CheckIfIdIsUnique(id);
            SetEnvironment(environment);
            m_myID = id;
            m_name = name;
            m_type = type;
            m_multiLanguage = multiLanguage;
        }

        /// <summary>
        /// Same as the name-only typed constructor, but it also stores the namespace; null or empty
        /// still reads back as the default namespace.
        /// </summary>
        public SystemDesignMetaProperty(CYVIVEXEnvironment environment, System.Guid id, string name, string nameSpace, PropertyTypes type, bool multiLanguage)
        {
            environment.CheckIfIdIsUnique(id);
            SetEnvironment(environment);
            m_myID = id;
            m_name = name;
            m_namespace = nameSpace;
             m_type = type;
            m_multiLanguage = multiLanguage;
        }

        /// <summary>
        /// String-length form: the type is always StringType and the length is stored as given,
        /// including 0 or negative values.
        /// </summary>
        public SystemDesignMetaProperty(CYVIVEXEnvironment environment, System.Guid id, string name, int stringLen, bool multiLanguage)
        {
            environment.CheckIfIdIsUnique(id);
            SetEnvironment(environment);
            m_myID = id;
            m_name = name;
            m_type = PropertyTypes.StringType;
            m_strLen = stringLen;
            m_multiLanguage = multiLanguage;
        }

        public SystemDesignMetaProperty(CYVIVEXEnvironment environment, System.Guid id, string name, string nameSpace, int stringLen, bool multiLanguage)
        {
            environment.CheckIfIdIsUnique(id);
            SetEnvironment(environment);
            m_myID = id;
            m_name = name;
            m_namespace = nameSpace;
            m_type = PropertyTypes.StringType;
            m_strLen = stringLen;
            m_multiLanguage = multiLanguage;
        }

        //relation property,
        public SystemDesignMetaProperty(CYVIVEXEnvironment environment, System.Guid id, string name, System.Guid? reference)
        {
            environment.CheckIfIdIsUnique(id);
            SetEnvironment(environment);
            m_myID = id;
            m_name = name;
            m_type = PropertyTypes.MetaReference;
            m_referenceID = reference;
        }

        public override System.Guid? MetaReferenceId
        {
            get { return m_referenceID; }
        }

        /// <summary>
        /// A null value clears the stored reference ID.
        /// </summary>
        protected override void SetMetaReference(BaseClass value)
        {
            m_referenceID = value?.UID;
        }

        #endregion constructors

        #region public interface

        /// <summary>
        /// Never returns null, so callers such as IsSignature can read Length without a null check.
        /// </summary>
        public override string Name 
        { 
            get 
            {
                if (string.IsNullOrEmpty(m_name))
                {
                    return "";
                }
                return m_name; 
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
                if (string.IsNullOrEmpty(m_namespace))
                {
                    return DEFAULT_SYSTEM_NAMESPACE;
                }
                return m_namespace;
            }
            set
            {
                m_namespace = value;
            }
        }

        /// <summary>
        /// With an environment and a language manager: if a buffered description exists and the
        /// stored text is empty, the buffer is returned. Otherwise Environment.GetDescription(ID,
        /// stored text) is called, and its result is both returned and saved into
        /// m_bufferedDescription. For example, stored "" and buffer "Size" returns "Size" without a
        /// call. Without a language manager the raw stored text is returned.
        /// </summary>
        public override string Description
        {
            get
            {
                string result = m_description;
                if (Environment != null && Environment.LanguageManager != null)
                {
                    result = !string.IsNullOrEmpty(m_bufferedDescription) && string.IsNullOrEmpty(result) ? m_bufferedDescription : m_bufferedDescription = Environment.GetDescription(this.ID, result);
                }
                return result;
            }
            set 
            { 
                m_description = value; 
            }
        }

        /// <summary>
        /// Always NotDeleted; assigning any value throws NotSupportedException.
        /// </summary>
        public override DeleteStatus DeleteStatus
        {
            get { return DeleteStatus.NotDeleted; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Builds the lazy property list first, so lookups by ID see the properties mirrored from
        /// the meta class.
        /// </summary>
        protected override bool TryGetPropertyByID(int id, out BaseProperty property)
        {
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
        /// Runs its build at most once, and only after the environment has finished initializing.
        /// While Environment is null or still initializing, it does nothing and leaves the flag
        /// false, so a later call tries again.
        /// </summary>
        private void InitializePropertiesIfNecessary()
        {
            if (!m_propertiesLoaded)
            {
                // nachladen sämtlicher properties aus der meta class
                bool entry = (Environment?.IsInitializing() ?? true);
                if (!entry)
                {
                    // The flag is set before the list is built, so any call back into Properties
                    // during the build does not start a second build.
                    m_propertiesLoaded = true;
                    MetaClass metaClass = MetaClass;
                    {
                        // If the meta class is null, this empty list is still added below; the
                        // object then counts as loaded with no properties. MetaClass falls back to
                        // the system METAPROPERTY class, so null only arises if that lookup also
                        // yields null.
                        CYVIVEXPropertyList<BaseProperty> metaClassProps = new CYVIVEXPropertyList<BaseProperty>();
                        if (metaClass != null)
                        {
                            metaClassProps = metaClass.CreateAllProperties();
                            //properties aus der meta class auf diese meta property anpassen (werte, sperren etc.);
                            foreach (BaseProperty p in metaClassProps)
                            {
                                // Each property's meta property system string ID chooses which
                                // field of this object it mirrors. A matched property gets the
                                // value through InitSetValue and is then locked. Properties that
                                // match nothing stay unset here and are filled with defaults later
                                // in FillUnloadedProperties.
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
                                    // Fills the description's indexed slots up to the description
                                    // property's own IndexCount; for example, IndexCount 3 writes
                                    // InternationalDescription(0), (1) and (2).
                                    for (int i = 0; i < p.MetaProperty.IndexCount; i++)
                                    {
                                        p.InitSetIndexValue(i, InternationalDescription(i));
                                    }
                                    p.Lock();
                                }
                                else if (SystemStrings.DELSTATUS == p.MetaProperty.SystemStringID)
                                {
                                    // Enum-valued fields are stored as their int values.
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
                                    // Stores the reference GUID, or null for no reference, not the
                                    // referenced object.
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
                                // This starts a second if/else chain that is tested for every
                                // property after the first chain. CATEGORY receives Category,
                                // which this class always reports as 0.
                                if (SystemStrings.CATEGORY == p.MetaProperty.SystemStringID)
                                {
                                    p.InitSetValue(Category);
                                    p.Lock();
                                }
                                else if (SystemStrings.INITIALVALUE == p.MetaProperty.SystemStringID)
                                {
                                    p.InitSetValue(InitialValue);
                                    // The loop length comes from InitialIndexValues, not from the
                                    // property's IndexCount.
                                    for (int i = 0; i < InitialIndexValues.Length; i++)
                                    {
                                        p.InitSetIndexValue(i, InitialIndexValues[i]);
                                    }
                                    p.Lock();
                                }
                                else if (SystemStrings.DEFAULTVALUE == p.MetaProperty.SystemStringID)
                                {
                                    p.InitSetValue(DefaultValue);
                                    for (int i = 0; i < DefaultIndexValues.Length; i++)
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
                                    // Stores the attribute class UID, or null when no attribute
                                    // class is set.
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
                                    p.InitSetValue(UnitItem?.UID);
                                    p.Lock();
                                }
                                else if (SystemStrings.SELECTIVELIST == p.MetaProperty.SystemStringID)
                                {
                                    // SelectiveList resolves through the data factory here, so the
                                    // stored value is null when the list cannot be loaded.
                                    p.InitSetValue(SelectiveList?.UID);
                                    p.Lock();
                                }
                                else if (SystemStrings.INDEXCOUNT == p.MetaProperty.SystemStringID)
                                {
                                    p.InitSetValue(IndexCount);
                                    p.Lock();
                                }
                                else if (SystemStrings.INDEXKEYS == p.MetaProperty.SystemStringID)
                                {
                                    // The IndexKeys array is turned into a single string value by
                                    // AssembleIndexKeysString before it is stored.
                                    p.InitSetValue(AssembleIndexKeysString(IndexKeys));
                                    p.Lock();
                                }
                                else if (SystemStrings.MULTILANGUAGE == p.MetaProperty.SystemStringID)
                                {
                                    p.InitSetValue(MultiLanguage);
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
                            }
                        }
                        // Adds the filled list to this object; this also runs when the meta class
                        // was null, with the empty list.
                        InitializeAndAddProperties(metaClassProps, true);
                    }                    
                }
            }
        }

        /// <summary>
        /// Does nothing until the lazy build has run. After that, the base fill runs first, then
        /// any property still uninitialized gets its default value and leaves init mode.
        /// </summary>
        protected override void FillUnloadedProperties()
        {
            if (m_propertiesLoaded)
            {
                base.FillUnloadedProperties();
                // Properties does not rebuild here, because the loaded flag is already set.
                var uninitializedPropertyList = Properties.NotInitializedProperties();
                uninitializedPropertyList.InitSetDefaultValue();
                uninitializedPropertyList.CloseInitMode();
            }
        }

        #region lifecycle section

        /// <summary>
        /// Always false; the setter drops the value, so lifecycle code cannot mark this object as
        /// new.
        /// </summary>
        public override bool IsNewInstance 
        { 
            get { return false;}
            internal set 
            {
                //this object is always in save state
            }
        }

        public override bool IsSaved()
        {
            return base.IsSaved();
        }

        public override bool IsDeleted 
        {
            get { return false; } 
        }

        /// <summary>
        /// Returns false, so every delete request is refused.
        /// </summary>
        protected override bool ObjectDeleteAllowed()
        {
            return false;
        }

        #endregion lifecycle section

        #region metaproperty content section

        public override PropertyTypes PropertyType
        {
            get
            {
                return this.m_type;
            }
        }


        private PropertyTypes m_type;
        private int m_strLen;
        private bool m_multiLanguage;

        public override int StringLen
        {
            get
            {
                return m_strLen;
            }
        }

        /// <summary>
        /// Lets the length change after construction without touching the type, so a non-string
        /// property can carry a length.
        /// </summary>
        public void SetStringLen(int strLen)
        {
            m_strLen = strLen;
        }

        /// <summary>
        /// Uses the base meta class ID when there is one; otherwise it uses the environment's
        /// METAPROPERTY system object UID; if neither exists it returns null.
        /// </summary>
        protected override System.Guid? GetMetaClassId()
        {
            System.Guid? metaClassId = base.GetMetaClassId();
            if (metaClassId.HasValue)
            {
                return new System.Guid?(metaClassId.Value);
            }
            System.Guid result;
            if (Environment.TryGetSystemObjectUID(SystemObjects.METAPROPERTY, out result))
            {
                return new System.Guid?(result);
            }            
            return null;
        }

        public override bool MultiLanguage
        {
            get { 
                return m_multiLanguage; 
            }
        }

        internal override bool PreventLinkResolution {get; set;}

        #endregion metaproperty content section

        #region object section of relation metaproperties

        //referenced metaclass is base class of relation
        private System.Guid? m_referenceID;
        /// <summary>
        /// Null or Guid.Empty means no unit item; the getter returns null in both cases.
        /// </summary>
        private System.Guid? m_unitItemID;
        private SelectiveList m_selectiveListObject = null;

        /// <summary>
        /// Resolved again on each read, and only when the system is enabled; the as cast yields
        /// null if the loaded object is not a UnitItem.
        /// </summary>
        public override UnitItem UnitItem
        {
            get
            {
                if (Environment.SystemEnabled && m_unitItemID.HasValue && m_unitItemID != System.Guid.Empty)
                {
                    MetaClass metaClass = Environment.GetSystemMetaClass(SystemObjects.UNITITEM);
                    return Environment.CYVIVEXDataFactory().GetBaseObject(metaClass, m_unitItemID.Value) as UnitItem;
                }
                return null;
            }
            set
            {
                m_unitItemID = value?.UID;
            }
        }

        /// <summary>
        /// Stores the ID without loading anything; null clears the unit item.
        /// </summary>
        public void SetUnitItemID(System.Guid? id)
        {
            m_unitItemID = id;
        }

        /// <summary>
        /// A list object set here takes precedence over any list GUID in the getter.
        /// </summary>
        public virtual void SetSelectiveList(SelectiveList list)
        {
            m_selectiveListObject = list;
        }

        /// <summary>
        /// Stores only the GUID; it is resolved on read, and only when no list object was set.
        /// </summary>
        public virtual void SetSelectiveList(System.Guid id)
        {
            m_selectiveList = id;
        }

        /// <summary>
        /// Clears MetaReference first and then stores the ID, so this ID is what MetaReferenceId
        /// reports afterwards.
        /// </summary>
        public virtual void SetMetaReferenceID(System.Guid id)
        {
            MetaReference = null;
            m_referenceID = id;
        }

        /// <summary>
        /// Order of lookup: the directly set object, then, with the system enabled and a non-empty
        /// GUID, the object loaded through the selective list system meta class; otherwise null.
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
                    BaseClass theSelectiveList = Environment.CYVIVEXDataFactory().GetBaseObject(SelectiveList.SystemMetaClass(Environment), m_selectiveList);
                    // A loaded object of another type is treated as no list.
                    if (theSelectiveList != null && theSelectiveList is SelectiveList)
                    {
                        return theSelectiveList as SelectiveList;
                    }
                }
                return null;
            }
        }

        #endregion object section of relation metaproperties

        /// <summary>
        /// Both timestamps return the current time on every read, and Version is always 0, because
        /// this object keeps no stored history.
        /// </summary>
        public override DateTime UpdateTimeStamp
        {
            get { return DateTime.Now; }
        }

        public override DateTime CreationTimeStamp
        {
            get { return DateTime.Now; }
        }

        public override int Version
        {
            get { return 0; }
        }

        private string[] m_keys = null;
        /// <summary>
        /// Single-language properties keep their own keys. Multi-language ones defer to the base
        /// keys, and assigning to them throws NotSupportedException.
        /// </summary>
        public override string[] IndexKeys
        {
            get
            {
                if (MultiLanguage)
                    return base.IndexKeys;
                return m_keys;
            }
            set
            {
                if (!MultiLanguage)
                    m_keys = value;
                else
                    throw new NotSupportedException();
            }
        }
        private int m_idxCount = 0;
        /// <summary>
        /// Precedence: serialized InheritanceTable gives 1, Relation gives 0, single-language gives
        /// the stored count, and multi-language gives the base count. For example, a serialized
        /// multi-language InheritanceTable reports 1 whatever the language count.
        /// </summary>
        public override int IndexCount
        {
            get
            {
                if (Serialize && PropertyType == PropertyTypes.InheritanceTable)
                    return 1;
                if (PropertyType == PropertyTypes.Relation)
                    return 0;
                if (!MultiLanguage)
                {
                    return m_idxCount;
                }
                return base.IndexCount;
            }
            // The value is stored only while the property is single-language; for multi-language
            // properties it is dropped.
            set
            {
                if (!MultiLanguage)
                {
                    m_idxCount = value;
                }
            }
        }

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

        public override bool IsSystemProperty
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Name is never null, so an empty name returns false without asking the environment.
        /// </summary>
        public override bool IsSignature
        {
            get
            {
                return (Name.Length > 0 && Environment.IsSignatureName(Name));
            }
        }
        private SelectiveList m_categorySelectiveList = null;

        /// <summary>
        /// Caches the list once it is found; a failed lookup is not cached and is retried on the
        /// next call.
        /// </summary>
        private SelectiveList CategorySelectiveList()
        {
            if (m_categorySelectiveList == null)
            {
                BaseClass localized = null;
                if (Environment.TryGetSystemObject(SystemObjects.SYSLIST_CATEGORY_PROPERTY, out localized) && localized is SelectiveList)
                {
                    m_categorySelectiveList = (SelectiveList)localized;
                }
            }
            return m_categorySelectiveList;
        }

        /// <summary>
        /// Returns the first item of the category list whose Value equals Category, which is always
        /// 0; otherwise the base result. The setter ignores its value.
        /// </summary>
        public override SelectiveItem CategoryObject
        {
            get
            {
                var list = CategorySelectiveList();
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
        /// Always 0; assignments are discarded.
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

        public override bool IsSystemObject
        {
            get { return true; }
        }

        internal bool IsSortedItemProperty
        {
            get;
            set;
        }
                    
        /// <summary>
        /// Cache written by the Description getter and returned when the stored description is
        /// empty.
        /// </summary>
        string m_bufferedDescription = "";

        /// <summary>
        /// Falls back to the environment's METAPROPERTY system meta class when none is set, so the
        /// lazy property build normally has a class to read.
        /// </summary>
        public override CYVIVEX.Kernel.MetaClass MetaClass
        {
            get
            {
                var mc = base.MetaClass;
                if (mc == null)
                {
                    return Environment.GetSystemMetaClass(SystemObjects.METAPROPERTY);
                }
                return mc;
            }
        }

        /// <summary>
        /// Public entry point to the base SetMetaClass; the MetaClass getter then returns this
        /// class instead of the fallback.
        /// </summary>
        public void SetMetaClass(MetaClass mc)
        {
            base.SetMetaClass(mc);
        }

        /// <summary>
        /// Asks the language manager for the text in that language, passing the stored description
        /// along. If there is no manager or the lookup fails, it returns Description, which may
        /// itself call GetDescription.
        /// </summary>
        public override string InternationalDescription(int languageID)
        {
            string neutralDescription;
            if (Environment != null && Environment.LanguageManager != null && Environment.LanguageManager.TryGetLocalizedDescription(ID, out neutralDescription, languageID, m_description))
            {
                return neutralDescription;
            }
            return this.Description;
        }

        private MetaClass m_metaAttribute;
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

        public override ByteStreamTypes ByteStreamType
        {
            get;
            set;
        }

        private PropertyIndexTypes m_indexType;
        public override PropertyIndexTypes IndexType
        {
            get
            {
                return m_indexType;
            }
            set
            {
                m_indexType = value;
            }
        }

        /// <summary>
        /// Set once by InitializePropertiesIfNecessary; it also gates FillUnloadedProperties.
        /// </summary>
        bool m_propertiesLoaded = false;

        bool m_isProbablyIrrelevantForUser = false;

        internal virtual bool Autonomous { get; set; }

        internal virtual UserRights? PredefinedACMUserRights
        {
            get;
            set;
        }

        internal virtual bool? PredefinedACMSystemWritability
        {
            get;
            set;
        }

        /// <summary>
        /// Changed only through SetSerialized; together with the InheritanceTable type it forces
        /// IndexCount to 1.
        /// </summary>
        private bool m_serialized = false;
        public void SetSerialized(bool value)
        {
            m_serialized = value;
        }

        public override bool Serialize
        {
            get
            {
                return m_serialized;
            }
        }
        internal void SetProbablyIrrelevantForUser(bool value)
        {
            m_isProbablyIrrelevantForUser = value;
        }

        public override bool IsProbablyIrrelevantForUser
        {
            get 
            {
                return m_isProbablyIrrelevantForUser;
            }
        }

        /// <summary>
        /// For system design owners, the value comes from the owner's PoolRelationPropertyValue
        /// with this property and the given relation; other owners use the base behavior.
        /// </summary>
        protected override ReturnType PoolRelationProperty<PropertyType, ReturnType>(MetaClass owner, SystemStrings propertyID, int index, SystemObjects relation = SystemObjects.RELATION_METACLASS_METAPROPERTIES)
        {
            if (owner is SystemDesignMetaClass)
            {
                return ((SystemDesignMetaClass)owner).PoolRelationPropertyValue<ReturnType>(this, propertyID, index, relation);
            }
            return base.PoolRelationProperty<PropertyType, ReturnType>(owner, propertyID, index, relation);
        }

        /// <summary>
        /// System design owners get no validation object; others use the base behavior.
        /// </summary>
        public override CYVIVEX.Content.ContentClass PoolPropertyValueValidationObject(MetaClass owner)
        {
            if (owner is SystemDesignMetaClass)
            {
                return null;
            }
            return base.PoolPropertyValueValidationObject(owner);
        }
        
        /// <summary>
        /// Always reports true, whatever the state of the lazy property list.
        /// </summary>
        public override bool Initialized
        {
            get 
            {
                return true;
            }
        }

        #endregion public interface
        /// <summary>
        /// Holds the caller's list reference as given; later changes to that list show up in
        /// ClassificationInterfaces.
        /// </summary>
        private System.Collections.Generic.List<System.Guid> m_classificationIds;
        public virtual void DefineClassifications(System.Collections.Generic.List<System.Guid> classificationIds)
        {
            m_classificationIds = classificationIds;
        }

        /// <summary>
        /// Starts from the base list and adds each stored ID that GetSystemClassification resolves.
        /// IDs that resolve to null are skipped, and AddUnique keeps each classification from being
        /// added twice.
        /// </summary>
        public override CYVIVEX.Kernel.CYVIVEXClassList<MetaClass> ClassificationInterfaces
        {
            get
            {
                var result = base.ClassificationInterfaces;
                if (m_classificationIds != null)
                {
                    foreach(var id in m_classificationIds)
                    {
                        var classif = SystemDesignMetaClass.GetSystemClassification(this.Environment, id);
                        if (classif != null)
                        {
                            result.AddUnique(classif);
                        }
                    }
                }
                return result;
            }
        }
    }
}
