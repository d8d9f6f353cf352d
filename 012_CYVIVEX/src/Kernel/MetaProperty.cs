/*
 * Describes one attribute definition and derives its settings from its own system properties, read
 * through TryGetSystemProperty: type, string length, language handling, index count and keys, byte
 * stream type, references, selective list, units, and initial and default values. PropertyType is
 * the root of most of these. StringLen, MultiLanguage, Serialize, IndexCount, IndexKeys and
 * ByteStreamType all branch on it, and IndexCount in turn depends on MultiLanguage and Serialize.
 * CreateEmptyProperty and CreateNewProperty use the derived settings to build a matching value
 * property, and BasePropertyDescriptors builds one storage descriptor per index. Several results
 * are cached in fields. InternalOnPropertyValueChanged clears the type, selective list, language
 * flag and name, ReloadTemporaryData clears more, and the reference and used-by caches are rebuilt
 * while metadata editing is enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

using CYVIVEX.Content;
using static CYVIVEX.Format.TypeConverters;
using CYVIVEX.Kernel.Classes.Comparer;
using CYVIVEX.Kernel.SystemRule;
using CYVIVEX.Kernel.Utility;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// abstract base class of all attributes
    /// </summary>
    [TypeConverter(typeof(MetaPropertyConverter))]
    public abstract class MetaProperty : RelationalObject, IMetaProperty
    {
        /// <summary>
        /// Prefix that both length-format parsers match case-insensitively. Its Length of 7 is
        /// where the numbers start, so "LENGTH[3;40]" yields "3;40".
        /// </summary>
        private const string LENGTH = "LENGTH[";
        /// <summary>
        /// Shared by every instance. IndexKeys splits the stored INDEXKEYS string on it and
        /// AssembleIndexKeysString joins with it, so changing it at run time makes earlier stored
        /// strings split differently.
        /// </summary>
        public static string c_KeysSplitter = "|";
        /// <summary>
        /// Fixed slot count for DefaultIndexValues, which reads and writes this many index values
        /// whatever IndexCount says.
        /// </summary>
        public static int c_maxNbrOfIdxColumns = 10;
        /// <summary>
        /// Cache for PropertyType. UNDEFINED doubles as "not read yet", so a stored type that
        /// converts to UNDEFINED is re-read on every access.
        /// </summary>
        private PropertyTypes m_storedTypeValue = PropertyTypes.UNDEFINED;
        /// <summary>
        /// Cache for the resolved selective list; cleared by InternalOnPropertyValueChanged and
        /// ReloadTemporaryData.
        /// </summary>
        private SelectiveList m_selectiveList = null;
        /// <summary>
        /// Remembers that a SELECTIVELIST value existed but resolved to no list, so later reads
        /// return null without another lookup.
        /// </summary>
        private bool selectiveListIsNull = false;
        /// <summary>
        /// Null means "not looked up yet", which keeps it distinct from a lookup that ended in
        /// SystemStrings.undefined.
        /// </summary>
        private SystemStrings? m_systemString = null;
        /// <summary>
        /// Null until MultiLanguage first computes it; reset on any property value change.
        /// </summary>
        private bool? m_multiLang = null;
        private string m_name;
        /// <summary>
        /// Reference built from MetaReferenceId. Reads and writes of this field go through
        /// m_cacheLock.
        /// </summary>
        private Reference m_cachedMetaRef = null;
        /// <summary>
        /// Meta classes that relate to this property directly; rebuilt on each call while metadata
        /// editing is enabled.
        /// </summary>
        private CYVIVEXClassList<MetaClass> m_usedByMetaClassCache = null;
        /// <summary>
        /// Meta classes reached through pool meta properties that reference this property; filled
        /// only when UsedByMetaClasses is asked to include them.
        /// </summary>
        private CYVIVEXClassList<MetaClass> m_usedByPoolMetaClassCache = null;
        /// <summary>
        /// Classification interfaces cached outside metadata editing and guarded by
        /// classifcationCacheLock.
        /// </summary>
        private CYVIVEXClassList<MetaClass> m_classificationInterfacesCache = null;
        /// <summary>
        /// Returned by LockedsystemStrings; subclasses supply their own set by overriding that
        /// method.
        /// </summary>
        protected static SystemStrings[] lockedsystemStrings = new[] { SystemStrings.NAME, SystemStrings.TYPE };
        /// <summary>
        /// Settings whose change alters the stored table layout.
        /// ChangedPropertiesHaveAffectOnTables turns them into property names.
        /// </summary>
        protected static SystemStrings[] systemStringsEffectingTable = { SystemStrings.NAME, SystemStrings.TYPE, SystemStrings.STRLEN, SystemStrings.MULTILANGUAGE, SystemStrings.INDEXCOUNT, SystemStrings.SERIALIZE, SystemStrings.INDEXTYPE };
        /// <summary>
        /// Static, so it is shared across all instances and filled once by the first
        /// ChangedPropertiesHaveAffectOnTables call, using that instance's Environment and
        /// override.
        /// </summary>
        private static string[] propNamesEffectingTable = null;

        /// <summary>
        /// Guards m_cachedMetaRef in MetaReference's getter and setter.
        /// </summary>
        object m_cacheLock = new object();
        /// <summary>
        /// Guards the lazy fill and the copy of m_classificationInterfacesCache.
        /// </summary>
        object classifcationCacheLock = new object();

        #region construction and initialization
        protected MetaProperty()
            : base()
        {
        }
        #endregion construction and initialization

        #region properties
        public abstract bool IsSystemProperty { get; }
        public abstract bool IsSignature { get; }
        #endregion properties

        #region converter methods

        /// <summary>
        /// converts given string to known PropertyTypes
        /// </summary>
        public static PropertyTypes ConvertToPropertyType(string val)
        {
            return PropertyTypeUtility.ConvertToPropertyType(val);
        }

        /// <summary>
        /// returns System type for given property type
        /// </summary>
        public static Type ConvertToSystemType(PropertyTypes pType)
        {
            return PropertyTypeUtility.ConvertToSystemType(pType);
        }

        /// <summary>
        /// returns the DB type for the given attribute according to this dataService
        /// </summary>
        public Type DbType
        {
            get
            {
                // Goes through PropertyType, so a meta property without a TYPE value throws
                // KeyNotFoundException here too.
                return Environment.CYVIVEXDataFactory().ConvertToDbType(this.PropertyType);
            }
        }


        public static object DefaultValueForPropertyType(PropertyTypes pType)
        {
            return PropertyTypeUtility.DefaultValueForPropertyType(pType);
        }

        #endregion converter methods

        public virtual PropertyTypes PropertyType
        {
            get
            {
                // Served from the cache after the first successful read.
                if (m_storedTypeValue != PropertyTypes.UNDEFINED) return m_storedTypeValue;

                BaseProperty property = null;
                if (this.TryGetSystemProperty(SystemStrings.TYPE, typeof(Property<int>), out property))
                {
                    // The stored int goes through its string form into ConvertToPropertyType, the
                    // same path the setter uses, so both agree on the result.
                    m_storedTypeValue = ConvertToPropertyType(((Property<int>)property).Value.ToString());

                    return m_storedTypeValue;
                }
                // There is no fallback type. StringLen, MultiLanguage, IndexCount,
                // CreateEmptyProperty and every other member that reads PropertyType pass this
                // exception on.
                throw new System.Collections.Generic.KeyNotFoundException();
            }
            internal set
            {
                // Writes the numeric value first, then refills the cache from the same int, so the
                // next read needs no lookup.
                TrySetPropertyValue(SystemStrings.TYPE, (int)value);
                m_storedTypeValue = ConvertToPropertyType(((int)value).ToString());
            }
        }

        public virtual System.Type GetSystemType
        {
            get
            {
                // Only references need more than a fixed mapping, because their CLR type depends
                // on the target meta class.
                if (PropertyType == PropertyTypes.REFERENCE)
                {
                    if (PreventLinkResolution)
                    {
                        // PreventLinkResolution is always false at this level, so only an override
                        // can reach this plain Guid branch.
                        return typeof(Nullable<Guid>);
                    }
                    else
                    {
                        // The target is asked of the data factory. With no reference, no target
                        // class, or no type from the factory, the result falls back to BaseClass.
                        Reference r = MetaReference;
                        if (r != null && r.TargetMetaClass != null)
                        {
                            Type t = Environment.CYVIVEXDataFactory().GetSystemType(r.TargetMetaClass);
                            if (t != null)
                            {
                                return t;
                            }
                        }
                        return typeof(BaseClass);
                    }
                }
                else
                {
                    return ConvertToSystemType(PropertyType);
                }
            }
        }

        public virtual int StringLen
        {
            get
            {
                // Only the four string-like types carry STRLEN. Every other type, and a string
                // type without STRLEN, yields -1.
                switch (PropertyType)
                {
                    case PropertyTypes.STRING:
                    case PropertyTypes.IMAGE_ONLINE:
                    case PropertyTypes.ENCRYPTED_STRING:
                    case PropertyTypes.FILE_REFERENCE:
                        Property<int> p;
                        if (this.TryGetSystemProperty(SystemStrings.STRLEN, typeof(Property<int>), out p))
                        {
                            return p.Value;
                        }
                        break;
                }
                return -1;
            }
        }

        public virtual int OrderID
        {
            get
            {
                // A missing or null ORDER gives int.MaxValue, so unordered properties sort after
                // ordered ones in CompareTo.
                int result = int.MaxValue;
                BaseProperty property = null;
                if (this.TryGetSystemProperty(SystemStrings.ORDER, typeof(Property<int>), out property) && !((Property<int>)property).IsNull())
                {
                    result = ((Property<int>)property).Value;
                }
                return result;
            }
            set
            {
                BaseProperty property = null;
                // If ORDER is absent the assignment is dropped without any warning.
                if (this.TryGetSystemProperty(SystemStrings.ORDER, typeof(Property<int>), out property))
                {
                    ((Property<int>)property).Value = value;
                }
            }
        }

        public virtual string FormatString
        {
            get
            {
                // Returns "" rather than null when FORMAT is missing or null, which lets the
                // length parsers call StartsWith without a null check.
                string result = "";
                BaseProperty property = null;
                if (this.TryGetSystemProperty(SystemStrings.FORMAT, typeof(Property<string>), out property) && !((Property<string>)property).IsNull())
                {
                    result = ((Property<string>)property).Value;
                }
                return result;
            }
            set
            {
                BaseProperty property = null;
                if (this.TryGetSystemProperty(SystemStrings.FORMAT, typeof(Property<string>), out property))
                {
                    ((Property<string>)property).Value = value;
                }
            }
        }

        public virtual string SystemFormatString()
        {
            // Example for string properties. FORMAT "Length[2;100]" with StringLen 40 gives
            // "Length[2;40]". "LENGTH[5]" with StringLen 0 returns FORMAT unchanged. No usable
            // FORMAT with StringLen 40 gives "Length[0;40]".
            if (this.PropertyType == PropertyTypes.STRING)
            {
                int min, max;
                // Only 0 counts as "no maximum". A missing STRLEN (-1) clamps max to -1, so the
                // min-max branch fails because min is at least 0.
                bool isMaxUndefined = (this.StringLen == 0);
                if (IsValidMinMaxFormatString(out min, out max))
                {
                    if (!isMaxUndefined)
                    {
                        max = Math.Min(max, this.StringLen);
                    }
                    // If clamping pushes max below min, as with "Length[50;100]" and StringLen 40,
                    // the later branches decide instead.
                    if (min <= max) return string.Format("Length[{0};{1}]", min, max);
                }
                if (IsValidMinFormatString(out min))
                {
                    // A single-minimum format survives only without a length limit. With a limit
                    // the result falls through to "Length[0;StringLen]" and the minimum is
                    // dropped.
                    if (isMaxUndefined) return this.FormatString;
                }
                if (this.StringLen > 0) return string.Format("Length[0;{0}]", this.StringLen);
                return "";
            }
            // For other types the meta property's own FORMAT wins; otherwise the environment's
            // format for the type is used.
            string formatString = (string.IsNullOrEmpty(this.FormatString)) ? Environment.SystemFormatString(PropertyType) : this.FormatString;
            if (!string.IsNullOrEmpty(formatString))
                return formatString;
            else
                return ""; // no formatstring
        }

        private bool IsValidMinMaxFormatString(out int min, out int max)
        {
            min = 0;
            max = 0;
            if (FormatString.StartsWith(LENGTH, StringComparison.OrdinalIgnoreCase) && FormatString.EndsWith("]"))
            {
                // Cuts out the text between the prefix and the closing bracket. For "LENGTH[3;40]"
                // (12 chars) that is Substring(7, 4) = "3;40".
                string[] values = FormatString.Substring(LENGTH.Length, FormatString.Length - (LENGTH.Length + 1)).Split(';');
                if (values.Length == 2)
                {
                    // int.Parse throws FormatException on a non-numeric part such as
                    // "LENGTH[a;b]", unlike the TryParse used for the single-minimum form.
                    min = int.Parse(values[0]);
                    max = int.Parse(values[1]);
                    // max must be positive, so "LENGTH[0;0]" is rejected. min and max keep their
                    // parsed values even when false is returned.
                    if ((min >= 0) && (max > 0) && (max >= min))
                        return true;
                }
            }
            return false;
        }

        private bool IsValidMinFormatString(out int min)
        {
            min = 0;
            // The whole bracket content must be one integer. "LENGTH[3;40]" fails here because
            // "3;40" does not parse, and min is left at 0.
            if (FormatString.StartsWith(LENGTH, StringComparison.OrdinalIgnoreCase) && FormatString.EndsWith("]") && int.TryParse(FormatString.Substring(LENGTH.Length, FormatString.Length - (LENGTH.Length + 1)), out min) && (min >= 0))
            {
                return true;
            }
            return false;
        }

        public virtual bool MultiLanguage
        {
            get
            {
                if (m_multiLang.HasValue == false)
                {
                    // Only STRING can be multi-language. Text, Code and MultiValue get false, so
                    // CreateEmptyProperty gives them a plain string property.
                    if (this.PropertyType == PropertyTypes.STRING)
                    {
                        BaseProperty property = null;
                        if (this.TryGetSystemProperty(SystemStrings.MULTILANGUAGE, typeof(Property<bool>), out property))
                        {
                            m_multiLang = ((Property<bool>)property).Value;
                        }
                        else
                        {
                            // A STRING without MULTILANGUAGE throws and caches nothing, so the
                            // next call tries again.
                            throw new KeyNotFoundException();
                        }
                    }
                    else
                    {
                        m_multiLang = false;
                    }
                }
                return m_multiLang.Value;
            }
        }

        public virtual bool Serialize
        {
            get
            {
                // SERIALIZE matters only for file references. It is read on every call rather than
                // cached.
                if (PropertyType == PropertyTypes.FILE_REFERENCE)
                {
                    BaseProperty property = null;
                    if (TryGetSystemProperty(SystemStrings.SERIALIZE, typeof(Property<bool>), out property))
                    {
                        return ((Property<bool>)property).Value;
                    }
                    throw new KeyNotFoundException();
                }
                return false;
            }
        }
        public virtual int IndexCount
        {
            get
            {
                // Example results: GEODATA gives 0. A serialized file reference gives 1 and an
                // unserialized one -1. A multi-language string with three languages gives 3.
                // Anything else gives its INDEXCOUNT, or -1 without it. Callers treat both 0 and
                // -1 as "not indexed" by testing for > 0.
                if (PropertyType == PropertyTypes.GEODATA) return 0;

                if (PropertyType == PropertyTypes.FILE_REFERENCE)
                {
                    if (Serialize)
                    {
                        return 1;
                    }
                }
                else
                {
                    BaseProperty property = null;
                    if (this.MultiLanguage)
                    {
                        return Environment.GetLanguageCount();
                    }
                    else
                    {
                        if (this.TryGetSystemProperty(SystemStrings.INDEXCOUNT, typeof(Property<int>), out property))
                        {
                            return ((Property<int>)property).Value;
                        }
                    }
                }
                return -1;
            }
            set
            {
                if (PropertyType == PropertyTypes.FILE_REFERENCE)
                {
                    // File references derive their count from Serialize, so the setter raises an
                    // assertion and writes nothing.
                    CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 165, this);
                    return;
                }
                else
                {
                    BaseProperty property = null;
                    // This also writes for multi-language properties, but the getter ignores
                    // INDEXCOUNT while MultiLanguage is true.
                    if (this.TryGetSystemProperty(SystemStrings.INDEXCOUNT, typeof(Property<int>), out property))
                    {
                        ((Property<int>)property).Value = value;
                    }
                }
            }
        }

        public virtual bool IsProbablyIrrelevantForUser
        {
            get
            {
                // True only for user-defined, non-system reference properties, and only while the
                // UI configuration hides custom Guid columns.
                return !(UIConfiguration.GetInstance().ShowCustomGuidColumnsInBulkEditor) &&
                        (PropertyType == PropertyTypes.REFERENCE) && !IsSystemObject && !IsSystemProperty;
            }
        }

        public virtual string[] IndexKeys
        {
            get
            {
                if (IndexCount > 0)
                {
                    if (MultiLanguage)
                    {
                        // The languages are sorted before their names are taken, so the key order
                        // follows the languages' sort order.
                        CYVIVEXClassList<Language> languages = Environment.GetLanguages(); languages.Sort();
                        string[] result = new string[languages.Count];
                        for (int i = 0; i < languages.Count; i++)
                        {
                            result[i] = languages[i].Name;
                        }
                        return result;
                    }
                    else if ((PropertyType == PropertyTypes.FILE_REFERENCE) && Serialize)
                    {
                        // A serialized file reference has exactly one key, the serial identifier,
                        // matching its IndexCount of 1.
                        return new string[] { _c.Identifier.Serial };
                    }
                    else
                    {
                        // Pre-filled with "" so that positions with no stored key come back empty
                        // rather than null.
                        string[] values = new string[IndexCount];
                        for (int i = 0; i < values.Length; i++)
                        {
                            values[i] = "";
                        }

                        BaseProperty property = null;
                        if (TryGetSystemProperty(SystemStrings.INDEXKEYS, typeof(Property<string>), out property))
                        {
                            string keys = ((Property<string>)property).Value;
                            if (keys != null && keys.Length > 0)
                            {
                                string[] toks = keys.Split(c_KeysSplitter.ToCharArray());
                                // If the stored string has more tokens than IndexCount, none are
                                // copied. For IndexCount 2, "a|b|c" gives ["",""] while "a" gives
                                // ["a",""].
                                if (toks.Length <= values.Length)
                                {
                                    toks.CopyTo(values, 0);
                                }
                                // The filled array is returned only when INDEXKEYS holds text. A
                                // missing or empty INDEXKEYS ends in null.
                                return values;
                            }
                        }
                    }
                }
                return null;
            }
            set
            {
                // The three rejected types derive their keys from languages, serialization or a
                // fixed count of 0. Each logs a warning, then throws NotSupportedException.
                if (this.MultiLanguage)
                {
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20166, this, "IndexKeys_set for MulitLanguage not allowed");
                    throw new NotSupportedException();
                }
                if (this.PropertyType == PropertyTypes.FILE_REFERENCE)
                {
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20169, this, "IndexKeys_set for FileReference not allowed");
                    throw new NotSupportedException();
                }
                if (this.PropertyType == PropertyTypes.GEODATA)
                {
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20170, this, "IndexKeys_set for GEodata not allowed");
                    throw new NotSupportedException();
                }
                string propertyName;
                // The INDEXKEYS setting is stored under a property name the environment resolves.
                // Without that name only a warning is logged and nothing is written.
                if (Environment.TryGetSystemString(SystemStrings.INDEXKEYS, out propertyName))
                {
                    TrySetPropertyValue(propertyName, this.AssembleIndexKeysString(value));
                }
                else
                {
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20162, this, "unknown property name");
                }
            }
        }

        protected string AssembleIndexKeysString(string[] keyArray)
        {
            // Each key gets the separator prepended and the leading one is cut off afterwards.
            // ["de","en"] becomes "|de|en" and then "de|en", while null or an empty array gives
            // "". A key containing the separator splits into extra tokens when read back.
            string result = "";
            if (keyArray != null)
            {
                for (int i = 0; i < keyArray.Length; i++)
                {
                    result += c_KeysSplitter + keyArray[i];
                }
                if (result.Length > 0)
                {
                    result = result.Substring(1);
                }
            }
            return result;
        }

        public virtual int KeyIndex(string key)
        {
            // Matches keys exactly and case-sensitively through Array.IndexOf. Returns -1 when the
            // key is absent or the property has no keys.
            string[] keys = this.IndexKeys;
            if (keys != null && keys.Length > 0)
            {
                return Array.IndexOf<string>(keys, key);
            }
            return -1;
        }

        internal virtual bool PreventLinkResolution
        {
            // Always false here, and the setter discards the value. GetSystemType and
            // CreateEmptyProperty consult it, so subclasses can override both accessors.
            get { return false; }
            set { }
        }

        public virtual Guid? MetaReferenceId
        {
            get
            {
                BaseProperty property = null;
                // Null when the REFERENCE setting is missing or holds null.
                if (this.TryGetSystemProperty(SystemStrings.REFERENCE, typeof(Property<Guid?>), out property))
                {
                    return ((Property<Guid?>)property).Value;
                }
                return null;
            }
        }

        public virtual Reference MetaReference
        {
            get
            {
                // if ID is not null, try to get reference from cache (to skip expensive reference creation)
                if (Environment.SystemEnabled)
                {
                    // The decision to rebuild is made under the lock, but the build runs outside
                    // it, so the factory call never holds m_cacheLock.
                    bool buildReference = false;
                    lock (m_cacheLock)
                    {
                        // While metadata editing is enabled the reference is rebuilt on every
                        // read, so edits to the target show up at once.
                        if (m_cachedMetaRef == null || Environment.MetaDataEditingEnabled())
                        {
                            buildReference = true;
                        }
                    }

                    if (buildReference)
                    {
                        Guid? metaRefId = this.MetaReferenceId;
                        // A null or empty id leaves the cached reference as it was instead of
                        // clearing it.
                        if (metaRefId.HasValue && metaRefId != null && metaRefId != Guid.Empty)
                        {
                            // If two threads rebuild at the same time, each creates a reference
                            // and the last assignment wins.
                            Reference referenceNew = Environment?.CYVIVEXDataFactory()?.Reference(metaRefId.Value);
                            lock (m_cacheLock)
                            {
                                m_cachedMetaRef = referenceNew;
                            }                            
                        }
                    }
                }
                // With the system disabled no rebuild happens, and whatever is cached is returned,
                // possibly null.
                return m_cachedMetaRef;
            }
            set
            {
                // The link is stored first, then the given object itself is cached, so the next
                // read skips rebuilding until editing forces it.
                SetMetaReference(value);
                lock (m_cacheLock)
                {
                    m_cachedMetaRef = value;
                }
            }
        }

        protected virtual void SetMetaReference(BaseClass value)
        {
            // Virtual so subclasses can store the reference differently; MetaReference's setter
            // calls it.
            SetLinkedObject(SystemStrings.REFERENCE, value);
        }

        public virtual SelectiveList SelectiveList
        {
            get
            {
                // The remembered miss is checked first and the cached list second, so both
                // shortcuts skip the data factory lookup.
                if (this.selectiveListIsNull) return null;

                if (m_selectiveList != null) return m_selectiveList;

                BaseProperty property = null;
                if (this.TryGetSystemProperty(SystemStrings.SELECTIVELIST, typeof(Property<Guid?>), out property))
                {
                    // The list is loaded through the SelectiveList system meta class using the
                    // stored Guid. An object that is not a SelectiveList counts as a miss.
                    MetaClass mc = SelectiveList.SystemMetaClass(Environment);
                    Guid? listId = ((Property<Guid?>)property).Value;
                    if (listId.HasValue &&
                        listId != null && listId != Guid.Empty &&
                        mc != null)
                    {
                        BaseClass List = Environment.CYVIVEXDataFactory().GetBaseObject(mc, listId.Value);
                        if (List != null && List is SelectiveList)
                        {
                            m_selectiveList = (SelectiveList)List;
                            return (SelectiveList)List;
                        }
                    }
                    // The miss flag is set only when the SELECTIVELIST setting exists. Without
                    // that setting every call repeats the property lookup.
                    selectiveListIsNull = m_selectiveList == null; // useless call to GetBaseObject
                }
                return null;
            }
        }

        /// <summary>
        /// Returns a SelectiveList if found for this property
        /// </summary>
        ISelectiveList IMetaProperty.SelectiveList
        {
            get
            {
                // Exposes the same cached list through the interface; null when no list resolves.
                SelectiveList selectivList = this.SelectiveList;
                if (selectivList != null && selectivList is ISelectiveList)
                {
                    return selectivList;
                }
                return null;
            }
        }



        internal virtual MetaClass OwnerMetaClass
        {
            get
            {
                // Null when no METACLASS is linked or the linked object is not a MetaClass.
                BaseClass mc = GetLinkedObject(SystemStrings.METACLASS);
                if (mc is MetaClass) return (MetaClass)mc;
                return null;
            }
            set
            {
                SetLinkedObject(SystemStrings.METACLASS, value);
            }
        }

        public override int CompareTo(object obj) // default compare object for MetaClasses
        {
            BaseClass bc = obj as BaseClass;
            NameComparer nameComparer = new NameComparer();
            // With ordering by OrderID, meta properties compare by OrderID and ties fall back to
            // name. Order 2 versus order 1 puts the order-1 property first, and unordered ones
            // (int.MaxValue) sort last. Objects that are not meta properties use the base
            // comparison. Otherwise only names are compared.
            if (UIConfiguration.GetInstance().SortMetaPropertiesByOrderID)
            {
                if (obj is MetaProperty)
                {
                    if (this.OrderID.CompareTo(((MetaProperty)obj).OrderID) == 0)
                    {
                        return nameComparer.Compare(this, bc);
                    }
                    else
                    {
                        return this.OrderID.CompareTo(((MetaProperty)obj).OrderID);
                    }

                }
                else
                {
                    return base.CompareTo(obj);
                }
            }
            else
            {
                return nameComparer.Compare(this, bc);
            }
        }

        /// <summary>
        /// the default property implementation of a meta attribute, do not add an property implementation in child class
        /// </summary>
        /// <returns></returns>
        public virtual BaseProperty CreateNewProperty()
        {
            // Builds the empty property first, then sets initial values. If the type has no
            // matching case, null is returned without initialization.
            BaseProperty property = CreateEmptyProperty(false);
            if (property != null)
            {
                // For indexed properties the last index, IndexCount - 1 (2 for three languages),
                // is set. System properties get their current value there and others get null.
                if (this.IndexCount > 0)
                {
                    if (property.MetaProperty.IsSystemProperty)
                        property.InitSetIndexValue(this.IndexCount - 1, property.GetValue());
                    else
                        property.InitSetIndexValue(this.IndexCount - 1, null);
                }
                // Signature properties keep the value the property already holds; all others start
                // as null.
                if (property.IsSignature)
                {
                    property.InitSetValue(property.GetValue());
                }
                else
                {
                    property.InitSetValue(null);
                }
            }
            return property;
        }

        /// <summary>
        /// the default property implementation of a meta attribute, do not add an property implementation in child class
        /// </summary>
        /// <returns></returns>
        public virtual BaseProperty CreateEmptyProperty()
        {
            return CreateEmptyProperty(false);
        }

        /// <summary>
        /// creates an empty property for this meta attribute
        /// </summary>
        public virtual BaseProperty CreateEmptyProperty(bool writeProtected)
        {
            BaseProperty property = null;

            // Read once before the switch; only the FILE_REFERENCE and IMAGE_ONLINE cases use it.
            ByteStreamTypes byteStreamType = this.ByteStreamType;
            switch (PropertyType)
            {
                case PropertyTypes.BOOLEAN: property = new Property<bool>(); break;
                case PropertyTypes.DATETIME: property = new DateTimeProperty(); break;
                case PropertyTypes.DOUBLE:
                    // A double with a linked unit gets a unit-aware property. UnitItem is null for
                    // every other type, so only DOUBLE can take this branch.
                    if (this.UnitItem != null) property = new UnitProperty();
                    else property = new Property<double>();
                    break;
                // A value picked from a selective list is the item's number, as the kernel reads the
                // interfacing types, statuses, versions and the marker type.
                case PropertyTypes.Selective:
                case PropertyTypes.INTEGER: property = new Property<int>(); break;
                case PropertyTypes.LONG: property = new Property<long>(); break;

                // Long text, source code and a list of values are held as strings too (as the
                // change log reads them).
                case PropertyTypes.STRING:
                case PropertyTypes.Text:
                case PropertyTypes.Code:
                case PropertyTypes.MultiValue:
                    if (MultiLanguage)
                    {
                        property = new MultiLanguageProperty<string>();
                        ((MultiLanguageProperty<string>)property).SetLanguages(Environment.GetLanguageCount());
                    }
                    else
                    {
                        property = new Property<string>();
                    }
                    break;

                case PropertyTypes.REFERENCE:
                case PropertyTypes.Guid:
                    {
                        // Any id, even Guid.Empty, makes it a ReferenceProperty. Without an id the
                        // value is a GuidProperty that inherits PreventLinkResolution.
                        Guid? metaReferenceId = MetaReferenceId;
                        if (metaReferenceId.HasValue)
                        {
                            property = new ReferenceProperty();
                        }
                        if (property == null) property = new GuidProperty() { PreventLinkResolution = this.PreventLinkResolution };
                        break;
                    }
                case PropertyTypes.FILE_REFERENCE:
                    // JPG and PNG streams hold images and every other stream type holds strings.
                    // Serialize is passed on in both cases.
                    if ((byteStreamType == ByteStreamTypes.JPG_IMAGE) || (byteStreamType == ByteStreamTypes.PNG_IMAGE))
                    {
                        property = new FileReferenceProperty<System.Drawing.Image>(Serialize);
                    }
                    else
                    {
                        property = new FileReferenceProperty<string>(Serialize);
                    }
                    break;

                case PropertyTypes.GEODATA:
                    // geo data
                    property = new GeoProperty();
                    break;

                case PropertyTypes.XML:
                    property = new XmlProperty();
                    break;

                case PropertyTypes.IMAGE_ONLINE:
                    // Images (the document's thumbnail is of medium size) are read as images, every
                    // other stream type (text, binary, XML, a blob such as a context's meta definition)
                    // as a string.
                    if ((byteStreamType == ByteStreamTypes.JPG_IMAGE) || (byteStreamType == ByteStreamTypes.PNG_IMAGE)
                        || (byteStreamType == ByteStreamTypes.ImageMediumSize))
                    {
                        property = new ByteStreamProperty<System.Drawing.Image>();
                    }
                    else
                    {
                        property = new ByteStreamProperty<string>();
                    }

                    break;

                case PropertyTypes.HTML_ONLINE:
                    property = new ByteStreamProperty<string>();
                    break;

                case PropertyTypes.ENCRYPTED_STRING:
                    property = new EncryptedTextProperty();
                    break;

                case PropertyTypes.GEOGRAPHY:
                    // geo data
                    property = new GeographyProperty();
                    break;

                case PropertyTypes.IMAGE_BASE64:
                    property = new ByteStreamProperty<System.Drawing.Image>();
                    break;

                case PropertyTypes.CHART:
                    property = new ChartProperty();
                    break;
            }

            // The selective list is attached before Initialize runs.
            SelectiveList selectivList = this.SelectiveList;
            if (selectivList != null)
            {
                property.InitWithSelectiveList(selectivList);
            }

            if (property != null)
            {
                // Binds the new property to the environment, this meta property, its name and the
                // write-protection flag. A type that matched no case skips this and null is
                // returned.
                property.Initialize(Environment, this, this.Name, writeProtected);
            }

            return property;
        }

        /// <summary>
        /// The columns the property is stored in, as the data layer names them: one per index when the
        /// property is indexed (IndexCount, e.g. one per language), otherwise a single unindexed one.
        /// </summary>
        public virtual IBasePropertyDescriptor[] BasePropertyDescriptors()
        {
            var descriptors = new List<IBasePropertyDescriptor>();
            // For IndexCount 3 this yields three descriptors with indices 0, 1 and 2. For 0 or -1
            // it yields one descriptor with NO_INDEX.
            int indexCount = IndexCount;
            if (indexCount > 0)
            {
                for (int i = 0; i < indexCount; i++)
                {
                    descriptors.Add(CreatePropertyDescriptorInstance(Name, i, Description));
                }
            }
            else
            {
                descriptors.Add(CreatePropertyDescriptorInstance(Name, MainPropertyDescriptor.NO_INDEX, Description));
            }
            // Only concrete BasePropertyDescriptor instances get the length. It is StringLen, so
            // -1 for types that are not strings.
            foreach (BasePropertyDescriptor descriptor in descriptors.OfType<BasePropertyDescriptor>())
            {
                descriptor.MaxStringLength = StringLen;
            }
            return descriptors.ToArray();
        }

        protected virtual IBasePropertyDescriptor CreatePropertyDescriptorInstance(string name, int index, string description)
        {
            // A negative index, such as the NO_INDEX passed for unindexed properties, selects the
            // constructor without an index.
            if (index < 0)
            {
                return new BasePropertyDescriptor(name, description, null, false, this.PropertyType, this.IndexType);
            }
            else
            {
                return new BasePropertyDescriptor(name, index, description, null, false, this.PropertyType, this.IndexType);
            }
        }

        public override bool IsSystemObject
        {
            get
            {
                // Meta properties are not system objects here; IsProbablyIrrelevantForUser relies
                // on this value.
                return false;
            }
        }

        protected virtual bool UnitItemSupported()
        {
            PropertyTypes propertyType = this.PropertyType;
            // Only DOUBLE supports units, so UnitItem ignores a linked unit on any other type.
            return (propertyType == PropertyTypes.DOUBLE);
        }

        /// <summary>
        /// returns the unit for this meta attribute
        /// </summary>
        public virtual UnitItem UNITITEM
        {
            // Alias that reads and writes through UnitItem.
            get { return this.UnitItem; }
            set { this.UnitItem = value; }
        }


        /// <summary>
        /// returns the unit for this meta attribute
        /// </summary>
        public virtual UnitItem UnitItem
        {
            get
            {
                if (UnitItemSupported())
                {
                    // Null when nothing is linked under UNITITEM or the linked object is not a
                    // UnitItem.
                    BaseClass unitItem = GetLinkedObject(SystemStrings.UNITITEM);
                    if (unitItem != null && unitItem is UnitItem)
                    {
                        return (UnitItem)unitItem;
                    }
                }
                return null;
            }
            set
            {
                SetLinkedObject(SystemStrings.UNITITEM, value);
            }
        }

        /// <summary>
        /// returns the unit for this meta attribute
        /// </summary>
        IUnitItem IMetaProperty.UnitItem
        {
            get
            {
                // Exposes the same unit through the interface.
                UnitItem unitItem = this.UnitItem;
                if (unitItem != null && unitItem is IUnitItem)
                {
                    return unitItem;
                }
                return null;
            }
        }

        /// <summary>
        /// returns the initial value for this meta attribute
        /// </summary>
        public virtual string InitialValue
        {
            get
            {
                BaseProperty property = null;
                // Null when the INITIALVALUE setting is missing; the setter then only logs a
                // warning.
                if (this.TryGetSystemProperty(SystemStrings.INITIALVALUE, typeof(Property<string>), out property))
                {
                    return ((Property<string>)property).Value;
                }
                return null;
            }
            set
            {
                BaseProperty property = null;
                if (this.TryGetSystemProperty(SystemStrings.INITIALVALUE, typeof(Property<string>), out property))
                {
                    ((Property<string>)property).Value = value;
                }
                else
                {
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20167, this, "InitialValue - property not found.");
                }
            }
        }

        public virtual string GetInitialIndexValue(int index)
        {
            BaseProperty property = null;
            if (this.TryGetSystemProperty(SystemStrings.INITIALVALUE, typeof(Property<string>), out property))
            {
                // Reads one index slot of the INITIALVALUE setting; null when the setting is
                // missing.
                return ((Property<string>)property).GetIndexValue(index);
            }
            return null;
        }

        public virtual string[] InitialIndexValues
        {
            get
            {
                // A negative IndexCount becomes 0 and yields an empty array. Entries stay null
                // when INITIALVALUE is missing.
                int numberOfIndexValues = Math.Max(0, this.IndexCount);
                string[] val = new string[numberOfIndexValues];
                BaseProperty property = null;
                if (this.TryGetSystemProperty(SystemStrings.INITIALVALUE, typeof(Property<string>), out property))
                {
                    for (int i = 0; i < numberOfIndexValues; i++)
                    {
                        val[i] = ((Property<string>)property).GetIndexValue(i);
                    }
                }
                return val;
            }
            set
            {
                int numberOfIndexValues = Math.Max(0, this.IndexCount);
                BaseProperty property = null;
                if (this.TryGetSystemProperty(SystemStrings.INITIALVALUE, typeof(Property<string>), out property))
                {
                    if (value != null)
                    {
                        // Copies at most IndexCount entries. For IndexCount 2 and ["a","b","c"],
                        // only "a" and "b" are written. Null clears every slot. A missing setting
                        // throws here, unlike the InitialValue setter, which only logs.
                        for (int i = 0; i < Math.Min(numberOfIndexValues, value.Length); i++)
                        {
                            ((Property<string>)property).SetIndexValue(i, value[i]);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < numberOfIndexValues; i++)
                        {
                            ((Property<string>)property).SetIndexValue(i, null);
                        }
                    }
                }
                else
                {
                    throw new KeyNotFoundException();
                }
            }
        }

        public virtual void SetInitialIndexValue(int index, string value)
        {
            BaseProperty property = null;
            // The index is passed on without a range check; a missing setting is only logged.
            if (this.TryGetSystemProperty(SystemStrings.INITIALVALUE, typeof(Property<string>), out property))
            {
                ((Property<string>)property).SetIndexValue(index, value);
            }
            else
            {
                CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20168, this, "InitialValue - property not found.");
            }
        }

        /// <summary>
        /// returns the default value, used at creation
        /// </summary>
        public virtual string DefaultValue
        {
            get
            {
                BaseProperty property = null;
                // Null when the DEFAULTVALUE setting is missing; the setter then only logs a
                // warning.
                if (this.TryGetSystemProperty(SystemStrings.DEFAULTVALUE, typeof(Property<string>), out property))
                {
                    return ((Property<string>)property).Value;
                }
                return null;
            }
            set
            {
                BaseProperty property = null;
                if (this.TryGetSystemProperty(SystemStrings.DEFAULTVALUE, typeof(Property<string>), out property))
                {
                    ((Property<string>)property).Value = value;
                }
                else
                {
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20169, this, "DefaultValue - property not found.");
                }
            }

        }

        public virtual string GetDefaultIndexValue(int index)
        {
            BaseProperty property = null;
            // Reads one index slot of the DEFAULTVALUE setting; null when the setting is missing.
            if (this.TryGetSystemProperty(SystemStrings.DEFAULTVALUE, typeof(Property<string>), out property))
            {
                return ((Property<string>)property).GetIndexValue(index);
            }
            return null;
        }

        public virtual void SetDefaultIndexValue(int index, string value)
        {
            BaseProperty property = null;
            // The index is passed on without a range check; a missing setting is only logged.
            if (this.TryGetSystemProperty(SystemStrings.DEFAULTVALUE, typeof(Property<string>), out property))
            {
                ((Property<string>)property).SetIndexValue(index, value);
            }
            else
            {
                CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20170, this, "DefaultValue - property not found.");
            }
        }

        public virtual string[] DefaultIndexValues
        {
            get
            {
                // Always returns c_maxNbrOfIdxColumns (10) slots, whatever IndexCount is. Slots
                // stay null when DEFAULTVALUE is missing.
                string[] val = new string[c_maxNbrOfIdxColumns];
                BaseProperty property = null;
                if (this.TryGetSystemProperty(SystemStrings.DEFAULTVALUE, typeof(Property<string>), out property))
                {
                    for (int i = 0; i < c_maxNbrOfIdxColumns; i++)
                    {
                        val[i] = ((Property<string>)property).GetIndexValue(i);
                    }
                }
                return val;
            }
            set
            {
                BaseProperty property = null;
                if (this.TryGetSystemProperty(SystemStrings.DEFAULTVALUE, typeof(Property<string>), out property))
                {
                    if (value != null)
                    {
                        // Writes at most 10 entries and null clears all 10. A missing DEFAULTVALUE
                        // setting throws KeyNotFoundException.
                        for (int i = 0; i < Math.Min(c_maxNbrOfIdxColumns, value.Length); i++)
                        {
                            ((Property<string>)property).SetIndexValue(i, value[i]);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < c_maxNbrOfIdxColumns; i++)
                        {
                            ((Property<string>)property).SetIndexValue(i, null);
                        }
                    }
                }
                else
                {
                    throw new KeyNotFoundException();
                }
            }
        }

        protected override System.Collections.Generic.List<IRule> ActiveRules
        {
            get
            {
                // Adds the name rules to whatever the base returns, each time the getter runs.
                System.Collections.Generic.List<IRule> activeRules = base.ActiveRules;
                activeRules.Add(new SystemObjectNameRule(this.Environment));
                activeRules.Add(new MetaPropertyNameDiffersClassNameRule());
                // mark when adding new rule - do not remove line
                return activeRules;
            }
        }

        internal override void InternalOnPropertyValueChanged(BaseProperty property, object value, object oldValue, object originalValue)
        {
            // Any value change clears the caches derived from settings, so the next read
            // re-derives the type, selective list, language flag and name. The meta reference,
            // used-by caches and system string ID are not cleared here.
            m_storedTypeValue = PropertyTypes.UNDEFINED;
            m_selectiveList = null;
            selectiveListIsNull = false;
            m_multiLang = null;
            m_name = null;
            base.InternalOnPropertyValueChanged(property, value, oldValue, originalValue);
        }

        public virtual SystemStrings SystemStringID
        {
            get
            {
                // Looked up by name once. The result, even undefined, stays cached until
                // ReloadTemporaryData clears it.
                if (m_systemString == null)
                {
                    m_systemString = SystemStrings.undefined;
                    string name = this.Name;
                    SystemStrings str;
                    // Without an environment or a name, or when the name is not a known system
                    // string, the ID is undefined.
                    if (this.Environment != null && !string.IsNullOrEmpty(name))
                    {
                        if (this.Environment.TryGetSystemStringID(name, out str))
                        {
                            m_systemString = str;
                        }
                    }

                }
                return m_systemString.Value;
            }
        }

        public override string Name
        {
            get
            {
                // Cached from the base on first read. The setter writes the base first and then
                // caches the same value.
                if (m_name == null) m_name = base.Name;
                return m_name;
            }
            set
            {
                base.Name = value;
                m_name = value;
            }
        }

        /// <summary>
        /// returns the category where this data is stored for this meta attribute
        /// </summary>
        public virtual int Category
        {
            get
            {
                int val;
                // -1 when the CATEGORY value cannot be read.
                if (TryGetPropertyValue(SystemStrings.CATEGORY, out val))
                {
                    return val;
                }
                return -1;
            }
            set
            {
                TrySetPropertyValue(SystemStrings.CATEGORY, value);
            }
        }

        public virtual SelectiveItem CategoryObject
        {
            get
            {
                BaseProperty property;
                if (this.TryGetSystemProperty(SystemStrings.CATEGORY, out property))
                {
                    // Exposes the selected item of the CATEGORY property; null when the property
                    // is missing.
                    return property.SelectedItem;
                }
                return null;
            }
            set
            {
                BaseProperty property;
                if (this.TryGetSystemProperty(SystemStrings.CATEGORY, out property))
                {
                    property.SelectedItem = value;
                }
            }
        }

        public virtual bool NeedsValidation
        {
            get
            {
                // Validation is needed exactly when a meta attribute class is linked under
                // METAATTRIBUTE.
                return MetaAttribute != null;
            }
        }

        public static PropertyIndexTypes ConvertToPropertyIndexTypes(int value)
        {
            // Integers that are not defined members map to NoIndex, so a stored value outside the
            // enum never becomes an invalid cast.
            if (Enum.IsDefined(typeof(PropertyIndexTypes), value))
                return (PropertyIndexTypes)value;
            return PropertyIndexTypes.NoIndex;
        }

        public virtual PropertyIndexTypes IndexType
        {
            get
            {
                BaseProperty property = null;
                if (this.TryGetSystemProperty(SystemStrings.INDEXTYPE, typeof(Property<int>), out property))
                {
                    // NoIndex also stands in when the INDEXTYPE setting is missing; the setter
                    // writes nothing in that case.
                    return ConvertToPropertyIndexTypes(((Property<int>)property).Value);
                }
                return PropertyIndexTypes.NoIndex; ;
            }
            set
            {
                BaseProperty property = null;
                if (this.TryGetSystemProperty(SystemStrings.INDEXTYPE, typeof(Property<int>), out property))
                {
                    ((Property<int>)property).Value = (int)value;
                }
            }
        }

        public static ByteStreamTypes ConvertToByteStreamType(int value)
        {
            // Integers that are not defined members map to NONE.
            if (Enum.IsDefined(typeof(ByteStreamTypes), value))
                return (ByteStreamTypes)value;
            else
                return ByteStreamTypes.NONE;
        }

        public virtual ByteStreamTypes ByteStreamType
        {
            get
            {
                // HTML_ONLINE and IMAGE_BASE64 always report TEXT. The setter leaves their stored
                // value untouched.
                if (this.PropertyType == PropertyTypes.HTML_ONLINE ||
                    this.PropertyType == PropertyTypes.IMAGE_BASE64)
                {
                    return ByteStreamTypes.TEXT;
                }
                BaseProperty property = null;
                if (this.TryGetSystemProperty(SystemStrings.BYTESTREAMTYPE, typeof(Property<int>), out property))
                {
                    return ConvertToByteStreamType(((Property<int>)property).Value);
                }
                return ByteStreamTypes.NONE;
            }
            set
            {
                if (this.PropertyType != PropertyTypes.HTML_ONLINE &&
                    this.PropertyType != PropertyTypes.IMAGE_BASE64)
                {
                    BaseProperty property = null;
                    if (this.TryGetSystemProperty(SystemStrings.BYTESTREAMTYPE, typeof(Property<int>), out property))
                    {
                        ((Property<int>)property).Value = (int)value;
                    }
                }
            }
        }

        public virtual ContentClass PropertyValueValidationObject
        {
            get
            {
                // Null unless the object linked under VALUEVALIDATION is a ContentClass.
                BaseClass contentClass = GetLinkedObject(SystemStrings.VALUEVALIDATION);
                if ((contentClass != null) && (contentClass is ContentClass))
                {
                    return (ContentClass)contentClass;
                }
                return null;
            }
            set
            {
                SetLinkedObject(SystemStrings.VALUEVALIDATION, value);
            }
        }

        /// <summary>
        /// returns the validation object for this property.
        /// </summary>
        IContentClass IMetaProperty.PropertyValueValidationObject
        {
            get
            {
                // Exposes the same validation object through the interface.
                ContentClass contentClass = this.PropertyValueValidationObject;
                if (contentClass != null && contentClass is IContentClass)
                    return contentClass;
                return null;
            }
        }

        internal virtual bool FullyConfigured
        {
            get
            {
                // True only when the property has a name and a defined type and no owner meta
                // class is linked. PropertyType is evaluated last and can throw when TYPE is
                // missing.
                if (!string.IsNullOrEmpty(Name) && OwnerMetaClass == null && PropertyType != PropertyTypes.UNDEFINED)
                {
                    return true;
                }
                return false;
            }
        }

        protected virtual SystemStrings[] SystemStringsEffectingTable()
        {
            // Virtual hooks that let subclasses widen or narrow the table-affecting and locked
            // settings.
            return systemStringsEffectingTable;
        }

        protected virtual SystemStrings[] LockedsystemStrings()
        {
            return lockedsystemStrings;
        }

        internal virtual bool ChangedPropertiesHaveAffectOnTables(out string propertyName)
        {
            propertyName = null;
            // Built only once for all instances. Later calls, including those from subclasses that
            // override SystemStringsEffectingTable, reuse this first list.
            if (propNamesEffectingTable == null)
            {
                System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
                string name;
                foreach (SystemStrings s in SystemStringsEffectingTable())
                {
                    if (Environment.TryGetSystemString(s, out name))
                    {
                        names.Add(name);
                    }
                }
                propNamesEffectingTable = names.ToArray();
            }

            // Reports the first unsaved property whose name is in the list and stops there.
            foreach (BaseProperty property in this.Properties.UnsavedProperties())
            {
                if (propNamesEffectingTable.Contains(property.Name))
                {
                    propertyName = property.Name;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the meta property has been released to the live mode (its RELEASEDTOLIVEMODE value).
        /// </summary>
        public virtual bool ReleasedToLiveMode
        {
            get
            {
                BaseProperty property = null;
                if (this.TryGetSystemProperty(SystemStrings.RELEASEDTOLIVEMODE, typeof(Property<bool>), out property))
                {
                    return ((Property<bool>)property).Value;
                }
                return false;
            }
        }

        /// <summary>
        /// True when unsaved changes were made to locked (write protected) properties; their names are
        /// returned comma separated.
        /// </summary>
        internal virtual bool LockedChangedProperty(out string propertyNames)
        {
            // Collects every unsaved locked property. For two such properties A and B the output
            // is "A, B"; with none it is null.
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
            foreach (BaseProperty property in this.Properties.UnsavedProperties())
            {
                if (property.Locked)
                {
                    names.Add(property.Name);
                }
            }
            propertyNames = names.Count > 0 ? String.Join(", ", names) : null;
            return names.Count > 0;
        }

        public virtual CYVIVEXClassList<PoolMetaProperty> UsedByPoolMetaProperties()
        {
            CYVIVEXClassList<PoolMetaProperty> results = new CYVIVEXClassList<PoolMetaProperty>();
            // Empty when the pool meta property system class is missing. Otherwise holds the
            // objects of that class that reference this property and are pool meta properties.
            MetaClass mc = PoolMetaProperty.SystemMetaClass(Environment);
            if (mc != null)
            {
                CYVIVEXClassList<BaseClass> list = ReferencedByObjects(mc);
                if (results != null)
                {
                    foreach (BaseClass bc in list)
                    {
                        if (bc is PoolMetaProperty)
                        {
                            results.Add((PoolMetaProperty)bc);
                        }
                    }
                }
            }
            return results;
        }

        public virtual CYVIVEXClassList<MetaClass> UsedByMetaClasses()
        {
            return UsedByMetaClasses(false);
        }

        protected virtual CYVIVEXClassList<MetaClass> EvaluateUsedByMetaclassCache()
        {
            CYVIVEXClassList<MetaClass> metaClassesUsedBy = new CYVIVEXClassList<MetaClass>();
            // Meta classes are found through the system relation from meta classes to their meta
            // properties, with duplicates removed.
            Relationship rel = Environment.GetSystemRelation(SystemObjects.RELATION_METACLASS_METAPROPERTIES);
            if (rel != null)
            {
                CYVIVEXClassList<RelationalObject> list = this.RelatesFrom(rel);
                if (list != null)
                {
                    metaClassesUsedBy.AddRangeUnique(list.ConvertToMetaClasses());
                }
            }
            return metaClassesUsedBy;
        }

        protected virtual CYVIVEXClassList<MetaClass> EvaluateUsedByPoolMetaclassCache()
        {
            CYVIVEXClassList<MetaClass> metaClassesUsedBy = new CYVIVEXClassList<MetaClass>();
            // Collects, without duplicates, the meta classes that use each pool meta property
            // referencing this property.
            foreach (PoolMetaProperty pmp in this.UsedByPoolMetaProperties())
            {
                metaClassesUsedBy.AddRangeUnique(pmp.UsedByMetaClasses());
            }
            return metaClassesUsedBy;
        }
        internal virtual CYVIVEXClassList<MetaClass> UsedByMetaClasses(bool includePoolProperties)
        {
            CYVIVEXClassList<MetaClass> list = new CYVIVEXClassList<MetaClass>();
            // Caches are rebuilt on every call while metadata editing is enabled. The caller gets
            // a fresh list, so changing it leaves the caches untouched.
            if (m_usedByMetaClassCache == null || this.Environment.MetaDataEditingEnabled())
            {
                m_usedByMetaClassCache = this.EvaluateUsedByMetaclassCache();
            }
            if (m_usedByMetaClassCache != null)
            {
                list.AddRangeUnique(m_usedByMetaClassCache);
            }
            // Pool-derived classes are evaluated and added only when asked for; the default
            // overload leaves them out.
            if (includePoolProperties)
            {
                if (m_usedByPoolMetaClassCache == null || this.Environment.MetaDataEditingEnabled())
                {
                    m_usedByPoolMetaClassCache = this.EvaluateUsedByPoolMetaclassCache();
                }
                if (m_usedByPoolMetaClassCache != null)
                {
                    list.AddRangeUnique(m_usedByPoolMetaClassCache);
                }
            }
            return list;
        }

        protected override bool ObjectDeleteAllowed()
        {
            // Deletion requires the base check to pass, no meta class using the property directly
            // and no pool meta property referencing it.
            bool allow = base.ObjectDeleteAllowed();

            if (allow)
            {
                CYVIVEXClassList<MetaClass> metaClassesUsedBy = UsedByMetaClasses();
                if (metaClassesUsedBy != null)
                {
                    allow = (metaClassesUsedBy.Count == 0);
                }
                if (allow)
                {
                    CYVIVEXClassList<PoolMetaProperty> pmps = UsedByPoolMetaProperties();
                    if (pmps != null)
                    {
                        allow = (pmps.Count == 0);
                    }
                }
            }
            return allow;
        }

        public virtual MetaClass MetaAttribute
        {
            get
            {
                // Null unless the object linked under METAATTRIBUTE is a MetaClass.
                BaseClass attr = GetLinkedObject(SystemStrings.METAATTRIBUTE);
                if ((attr != null) && (attr is MetaClass))
                {
                    return (MetaClass)attr;
                }
                return null;
            }
            set
            {
                SetLinkedObject(SystemStrings.METAATTRIBUTE, value);
            }
        }

        internal override int? SytemMaintenanceInfo
        {
            get
            {
                return base.SytemMaintenanceInfo;
            }
            set
            {
                // A null assignment is ignored, so the maintenance value cannot be cleared through
                // this setter.
                if (value.HasValue)
                {
                    TrySetPropertyValue(SystemStrings.SYSTEM_MAINTENANCE, value.Value);
                }
            }
        }


        public virtual bool IgnoreForDatabaseAdaption
        {
            // False at this level; subclasses can override it.
            get { return false; }
        }


        protected override void ReloadTemporaryData()
        {
            // Clears the reference and system-string caches as well as those cleared on value
            // changes. selectiveListIsNull is kept, so a remembered miss lasts until a property
            // value changes.
            base.ReloadTemporaryData();
            m_cachedMetaRef = null;
            m_name = null;
            m_multiLang = null;

            m_usedByMetaClassCache = null;
            m_usedByPoolMetaClassCache = null;
            m_storedTypeValue = PropertyTypes.UNDEFINED;

            m_systemString = null;
            m_selectiveList = null;
        }

        [TypeConverter(typeof(ClassificationInterfaceListConverter))]
        public virtual CYVIVEXClassList<MetaClass> ClassificationInterfaces
        {
            get
            {
                // While metadata editing is enabled the relation is read fresh on each call.
                // Otherwise it is read once under the lock and then copied, so callers cannot
                // alter the cache. Neither value changes nor ReloadTemporaryData clear that cache.
                if (Environment.MetaDataEditingEnabled())
                {
                    return RelatesTo("SYSREL_PROPERTY_CLASSIFICATION").ConvertToMetaClasses();
                }
                else
                {
                    CYVIVEXClassList<MetaClass> metaclasses = null;
                    lock (classifcationCacheLock)
                    {
                        if (m_classificationInterfacesCache == null)
                        {
                            m_classificationInterfacesCache = RelatesTo("SYSREL_PROPERTY_CLASSIFICATION").ConvertToMetaClasses();
                        }
                        metaclasses = new CYVIVEXClassList<MetaClass>();
                        metaclasses.AddRange(m_classificationInterfacesCache);
                    }
                    return metaclasses;
                }
            }
        }
    }
}
