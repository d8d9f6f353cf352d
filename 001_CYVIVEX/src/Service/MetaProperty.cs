/*
 * Builds a serializable description of one metadata property from a data-model IMetaProperty and
 * the IMetaClass it is viewed in. Init copies the plain fields, then sends description, order and
 * default/initial values through helpers that read class-specific pool values when the property is
 * an ISystemMetaProperty and the property's own members otherwise. Default and initial values live
 * in typed DefaultValues objects that CreateNewDefaultValue picks by property type and that
 * InitValue and InitIndexValues then fill. Downgrade copies the serialized fields onto an instance
 * of another service version, and Equals compares them field by field.
 */
using System;
using System.Runtime.Serialization;

using CYVIVEX.Kernel;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;

using CYVIVEX.Service.Tool;
namespace CYVIVEX.Service
{
    /// <summary>
    /// The KnownType list lets the data contract serializer accept the versioned subclasses
    /// wherever a MetaProperty is declared, for example inside MetaDefinition.MetaProperties.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CYVIVEX.Service.DTO.V262.MetaProperty))]
    [KnownType(typeof(CYVIVEX.Service.DTO.V262.GuidMetaProperty))]
    [KnownType(typeof(CYVIVEX.Service.DTO.V244.MetaProperty))]
    [KnownType(typeof(CYVIVEX.Service.DTO.V213.MetaProperty))]
    [KnownType(typeof(CYVIVEX.Service.DTO.V212.MetaProperty))]
    [KnownType(typeof(CYVIVEX.Service.MetaProperty))]
    public class MetaProperty : DTOInstance, IEquatable<MetaProperty>, IACMMetaProperty
    {
        /// <summary>
        ///  contains multi language items
        /// </summary>
        internal virtual MetaDefsMultiLangText MultiLanguageItem { get; set; }

        /// <summary>
        /// ServiceVersion is inherited from DTOInstance; MetaDefinition.AddMetaProperty asks
        /// DataFactory for an instance using its own ServiceVersion and the property's type.
        /// </summary>
        public MetaProperty(ServiceVersions version)
        {
            this.ServiceVersion = version;
        }

        /// <summary>
        /// Downgrades the target
        /// </summary>
        /// <param name="targetMetaProp">The downgraded metaproperty</param>
        public virtual void Downgrade(CYVIVEX.Service.MetaProperty targetMetaProp)
        {
            // A null target is ignored and nothing is copied.
            if (targetMetaProp != null)
            {
                // Each field is assigned directly, so InitialValues and DefaultValues end up as
                // the same objects on source and target. MultiLanguageItem and IsQueryProperty are
                // not carried over.
                targetMetaProp.ID = this.ID;
                targetMetaProp.Name = this.Name;
                targetMetaProp.Description = this.Description;
                targetMetaProp.PropertyType = this.PropertyType;
                targetMetaProp.Unit = this.Unit;
                targetMetaProp.OrderID = this.OrderID;
                targetMetaProp.Locked = this.Locked;
                targetMetaProp.FormatString = this.FormatString;
                targetMetaProp.Priority = this.Priority;
                targetMetaProp.IndexCount = this.IndexCount;
                targetMetaProp.InitialValues = this.InitialValues;
                targetMetaProp.DefaultValues = this.DefaultValues;
                targetMetaProp.SelectiveList = this.SelectiveList;
                targetMetaProp.NeedsValidation = this.NeedsValidation;
            }
        }

        /// <summary>
        /// A null mProp leaves the instance unchanged. MetaDefinition.AddMetaProperty calls this
        /// right after creating the instance and before adding it to its list.
        /// </summary>
        public virtual void Init(IMetaProperty mProp, IMetaClass mClass)
        {
            // Any exception is caught and discarded, so a failure part way through leaves only the
            // fields set before it and Init still returns normally.
            try
            {
                if (mProp != null)
                {
                    this.ID = mProp.UID;
                    this.Name = mProp.Name;
                    this.SetDescription(mProp, mClass);
                    // Stored as the integer enum value, with XML turned into String first (see
                    // SetPropertyType).
                    this.SetPropertyType(mProp.PropertyType);
                    this.SetOrderID(mProp, mClass);

                    // Without a unit item, Unit keeps its current value, null on a fresh instance.
                    if (mProp.UnitItem != null)
                    {
                        this.Unit = mProp.UnitItem.Symbol;
                    }

                    this.FormatString = mProp.SystemFormatString();

                    // Only the list's UID is kept here; the list's contents travel separately
                    // through MetaDefinition.AddSelectiveList.
                    this.SetSelectiveItems(mProp.SelectiveList);
                    this.IndexCount = mProp.IndexCount;
                    this.NeedsValidation = mProp.NeedsValidation;
                    // This reads type, format string and index count from mProp rather than from
                    // the fields set above, so an XML property still passes XML to
                    // CreateNewDefaultValue, which has no case for it, and both value objects stay
                    // null unless already set.
                    this.SetDefaultAndInitialValues(mProp, mClass);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Convert.ToInt32 on an enum yields its numeric value; mapping XML to String first means
        /// clients see XML properties as the String type.
        /// </summary>
        private void SetPropertyType(PropertyTypes type)
        {
            PropertyTypes boxingType = type;
            if (type == PropertyTypes.XML)
            {
                boxingType = PropertyTypes.String;
            }
            this.PropertyType = Convert.ToInt32(boxingType);
        }
        /// <summary>
        /// System meta properties take the text held in the pool for this class; other properties
        /// use their own Description and InternationalDescriptions.
        /// </summary>
        private void SetDescription(IMetaProperty mProperty, IMetaClass mClass)
        {
            string[] descriptions = null;

            if (mProperty is ISystemMetaProperty)
            {
                ISystemMetaProperty sysMetaProp = (ISystemMetaProperty)mProperty;
                this.Description = sysMetaProp.PoolDescription(mClass);
                descriptions = sysMetaProp.PoolInternationalDescriptions(mClass);
            }
            else
            {
                this.Description = mProperty.Description;
                descriptions = mProperty.InternationalDescriptions;
            }

            // MultiLanguageItem is replaced only when at least one translation exists; a null or
            // empty array keeps the item that was there before.
            if (descriptions != null && descriptions.Length > 0)
            {
                this.MultiLanguageItem = new MetaDefsMultiLangText(mProperty.UID, descriptions);
            }
        }
        /// <summary>
        /// Same split as SetDescription: the pool order for the given class for system properties,
        /// the property's own OrderID otherwise.
        /// </summary>
        private void SetOrderID(IMetaProperty mProperty, IMetaClass mClass)
        {
            if (mProperty is ISystemMetaProperty)
            {
                ISystemMetaProperty sysMetaProp = (ISystemMetaProperty)mProperty;
                this.OrderID = sysMetaProp.PoolOrderID(mClass);
            }
            else
            {
                this.OrderID = mProperty.OrderID;
            }
        }
        private void SetDefaultAndInitialValues(IMetaProperty mProperty, IMetaClass mClass)
        {
            if (mProperty != null)
            {
                bool isSysMpr = mProperty is ISystemMetaProperty;

                string[] defIdxValues = null;
                string[] initialIdxValues = null;             

                // The value objects are created only when missing, so one made earlier by
                // SetDefaultValue or SetInitialValue is kept and merely re-initialized with the
                // new value.
                if (this.DefaultValues == null)
                {
                    this.DefaultValues = this.CreateNewDefaultValue(mProperty.PropertyType, mProperty.SystemFormatString());
                }

                if (this.InitialValues == null)
                {
                    this.InitialValues = this.CreateNewDefaultValue(mProperty.PropertyType, mProperty.SystemFormatString());
                }

                // System properties read the pool values for mClass; other properties use their
                // own DefaultValue and InitialValue.
                if (isSysMpr)
                {
                    // The null checks cover property types that CreateNewDefaultValue has no
                    // holder for, such as XML.
                    if (this.DefaultValues != null)
                        this.DefaultValues.InitValue(((ISystemMetaProperty)mProperty).PoolDefaultValue(mClass));
                    if (this.InitialValues != null)
                        this.InitialValues.InitValue(((ISystemMetaProperty)mProperty).PoolInitialValue(mClass));
   
                }
                else
                {
                    if (this.DefaultValues != null)
                        this.DefaultValues.InitValue(mProperty.DefaultValue);
                    if (this.InitialValues != null)
                        this.InitialValues.InitValue(mProperty.InitialValue);
                }

                // Index values are gathered only for indexed properties; with IndexCount 3 the
                // loop asks for positions 0, 1 and 2 and fills two arrays of length 3.
                if (mProperty.IndexCount > 0)
                {
                    defIdxValues = new string[mProperty.IndexCount];
                    initialIdxValues = new string[mProperty.IndexCount];
                    for (int i = 0; i < mProperty.IndexCount; i++)
                    {
                        if (isSysMpr)
                        {
                            initialIdxValues[i] = ((ISystemMetaProperty)mProperty).PoolInitialIndexValue(
                                mClass, i);
                            defIdxValues[i] = ((ISystemMetaProperty)mProperty).PoolDefaultIndexValue(
                                mClass, i);
                        }
                        else
                        {
                            initialIdxValues[i] = mProperty.GetInitialIndexValue(i);
                            defIdxValues[i] = mProperty.GetDefaultIndexValue(i);
                        }
                    }
                    // The index arrays go to the same objects that already hold the scalar default
                    // and initial values.
                    if(this.DefaultValues != null)
                        this.DefaultValues.InitIndexValues(defIdxValues);
                    if(this.InitialValues != null)
                        this.InitialValues.InitIndexValues(initialIdxValues);
                }
            }
        }
        /// <summary>
        /// Creates the initial value object on demand from the given type and format string; if the
        /// type has no holder the value is dropped. An existing object is reused and keeps its own
        /// type and format string.
        /// </summary>
        public virtual void SetInitialValue(PropertyTypes mPropertyType, string value, string formatString)
        {
            if (this.InitialValues == null)
            {
                this.InitialValues = this.CreateNewDefaultValue(mPropertyType, formatString);
            }
            if (this.InitialValues != null)
            {
                this.InitialValues.InitValue(value);
            }
        }
        /// <summary>
        /// The scalar value is set first so the object exists; index values are applied only when
        /// both the array and the object are non-null.
        /// </summary>
        public virtual void SetInitialValue(PropertyTypes mPropertyType, string value, string formatString, string[] indexValues)
        {
            this.SetInitialValue(mPropertyType, value, formatString);
            if (indexValues != null && this.InitialValues != null)
            {
                this.InitialValues.InitIndexValues(indexValues);
            }
        }

        /// <summary>
        /// Set for meta properties a query scope delivers; kept on the server only.
        /// </summary>
        public virtual bool IsQueryProperty { get; set; }

        /// <summary>
        /// Works like SetInitialValue but on DefaultValues: the arguments for type and format
        /// string only matter when no object exists yet.
        /// </summary>
        public virtual void SetDefaultValue(PropertyTypes mPropertyType, string value, string formatString)
        {
            if (this.DefaultValues == null)
            {
                this.DefaultValues = this.CreateNewDefaultValue(mPropertyType, formatString);
            }
            if (this.DefaultValues != null)
            {
                this.DefaultValues.InitValue(value);
            }
        }

        /// <summary>
        /// Picks the value holder by type: nullable wrappers for bool, int, double and DateTime, a
        /// plain one for string, and dedicated classes for Guid and GeoData. Every other type, XML
        /// among them, gives null.
        /// </summary>
        private DefaultValues CreateNewDefaultValue(PropertyTypes mPropertyType, string formatString)
        {
            DefaultValues newDefaultValue = null;

            switch (mPropertyType)
            {
                case PropertyTypes.Bool:
                    newDefaultValue = new TypeDefaultValues<bool?>();
                    break;
                case PropertyTypes.String:
                    newDefaultValue = new TypeDefaultValues<string>();
                    break;
                case PropertyTypes.Int:
                    newDefaultValue = new TypeDefaultValues<int?>();
                    break;
                case PropertyTypes.Double:
                    newDefaultValue = new TypeDefaultValues<double?>();
                    break;
                case PropertyTypes.DateTime:
                    newDefaultValue = new TypeDefaultValues<DateTime?>();
                    break;
                case PropertyTypes.Guid:
                    newDefaultValue = new GuidDefaultValues();
                    break;
                case PropertyTypes.GeoData:
                    newDefaultValue = new GeoDefaultValues();
                    break;
            }
            // The format string is stored only on a created holder.
            if (newDefaultValue != null)
            {
                newDefaultValue.FormatString = formatString;
            }
            return newDefaultValue;
        }

        /// <summary>
        /// Stores the list's UID, or null when there is no list; MetaDefinition.SelectiveListUids
        /// later skips null and empty Guids when collecting list UIDs.
        /// </summary>
        protected void SetSelectiveItems(ISelectiveList selectiveList)
        {
            if (selectiveList != null)
            {
                this.SelectiveList = selectiveList.UID;
            }
            else
            {
                this.SelectiveList = default(Guid?);
            }
        }

        #region Properties

        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Integer form of PropertyTypes as written by SetPropertyType.
        /// </summary>
        [DataMember]
        public int PropertyType { get; set; }

        [DataMember]
        public string Unit { get; set; }

        [DataMember]
        public virtual int OrderID { get; set; }

        [DataMember]
        public bool Locked { get; set; }

        [DataMember]
        public string FormatString { get; set; }

        [DataMember]
        public int Priority { get; set; }

        [DataMember]
        public int IndexCount { get; set; }

        /// <summary>
        /// Null when the property type has no value holder.
        /// </summary>
        [DataMember]
        public DefaultValues InitialValues { get; set; }

        /// <summary>
        /// Value as string. if is index then index is the idx-value
        /// </summary>
        [DataMember]
        public DefaultValues DefaultValues { get; set; }

        /// <summary>
        /// SelectiveList
        /// </summary>
        [DataMember]
        public Guid? SelectiveList { get; set; }

        /// <summary>
        /// NeedsValidation
        /// </summary>
        [DataMember]
        public bool NeedsValidation { get; set; }

        #endregion


        #region IEquatable

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object. </param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false. </returns>
        public override bool Equals(object obj)
        {
            // Any MetaProperty, versioned subclasses included, goes through the typed overload;
            // other objects and null give false.
            if (obj is MetaProperty)
                return Equals((MetaProperty)obj);
            return false;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="toCompare">The object to compare with the current object. </param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false. </returns>
        public bool Equals(MetaProperty toCompare)
        {

            // Compares ID, Name, Description, PropertyType, Unit, FormatString, OrderID,
            // SelectiveList, both value objects, Priority, IndexCount and NeedsValidation; Locked,
            // IsQueryProperty and MultiLanguageItem take no part. String fields use ordinal
            // equality, and null matches only null.
            if (toCompare != null)
            {
                if (this.ID != null)
                {
                    if (!this.ID.Equals(toCompare.ID)) return false;
                }
                else
                {
                    if (toCompare.ID != null)
                        return false;
                }

                if (this.Name != null)
                {
                    if (!Name.Equals(toCompare.Name)) return false;
                }
                else
                {
                    if (toCompare.Name != null)
                        return false;
                }

                if (this.Description != null)
                {
                    if (!Description.Equals(toCompare.Description)) return false;
                }
                else
                {
                    if (toCompare.Description != null)
                        return false;
                }

                if (!PropertyType.Equals(toCompare.PropertyType)) return false;

                if (this.Unit != null)
                {
                    if (!Unit.Equals(toCompare.Unit)) return false;
                }
                else
                {
                    if (toCompare.Unit != null)
                        return false;
                }

                if (this.FormatString != null)
                {
                    if (!FormatString.Equals(toCompare.FormatString)) return false;
                }
                else
                {
                    if (toCompare.FormatString != null)
                        return false;
                }
                if (!OrderID.Equals(toCompare.OrderID)) return false;
                // Nullable Guid equality: two nulls are equal, and null never equals a value.
                if (!SelectiveList.Equals(toCompare.SelectiveList)) return false;

                // The value objects decide equality through their own Equals.
                if (this.InitialValues != null)
                {
                    if (!InitialValues.Equals(toCompare.InitialValues)) return false;
                }
                else
                {
                    if (toCompare.InitialValues != null)
                        return false;
                }
                if (this.DefaultValues != null)
                {
                    if (!DefaultValues.Equals(toCompare.DefaultValues)) return false;
                }
                else
                {
                    if (toCompare.DefaultValues != null)
                        return false;
                }
                if (!Priority.Equals(toCompare.Priority)) return false;
                if (!IndexCount.Equals(toCompare.IndexCount)) return false;
                if (!NeedsValidation.Equals(toCompare.NeedsValidation)) return false;

                return true;
            }
            // A null argument compares as not equal.
            return false;
        }

        #endregion
    }
}
