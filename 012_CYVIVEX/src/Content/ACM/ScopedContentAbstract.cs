/*
 * Wraps a content object in an abstract whose metadata and write access come from an optional
 * context scope. When a scope is set, property lookups search only the scope's meta properties,
 * and the scope grants updates per property. Without a scope, base lookups apply and updates are
 * refused. The class also keeps group rights per property and for the whole object, and passes
 * them to the origin content, which must be a ContentClass, to work out the effective rights. The
 * explicit IContentAbstract members expose the same data as contract types, converting each
 * property and dropping those that do not convert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Service.DTO.V240;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using MetaProperty = CYVIVEX.Kernel.MetaProperty;
using CYVIVEX.DataExchange;

namespace CYVIVEX.Content.ACM
{
    public class ScopedContentAbstract : ContentAbstract, IScopedContentAbstract
    {
        /// <summary>
        /// These are the property names read by Name and Description. A missing property makes
        /// either getter return an empty string rather than null.
        /// </summary>
        const string NAME_PROPERTY_NAME = "NAME";
        const string DESCR_PROPERTY_NAME = "DESCR";

        public IContextScope Scope { get; set; }
        #region PropertyRights
        /// <summary>
        /// Maps each property name to the group rights passed to AddProperty. There is one entry
        /// per name, and the latest call wins.
        /// </summary>
        Dictionary<string, GroupRight[]> m_propertyRights = new Dictionary<string, GroupRight[]>();
        #endregion

        #region ctors

        public ScopedContentAbstract(ContentClass content) : base(content)
        {
        }
        public ScopedContentAbstract(ContentClass content, MetaClass mClass) : base(content, mClass)
        {
        }
        /// <summary>
        /// Scope can also be set later through its public setter. The two constructors without a
        /// scope leave it null, which blocks updates until one is set.
        /// </summary>
        public ScopedContentAbstract(ContentClass content, MetaClass mClass, IContextScope scope) : base(content, mClass)
        {
            Scope = scope;
        }
        public ScopedContentAbstract(ContentClass content, MetaClass mClass, IContextScope scope, int hashCodeAsVersion) : base(content, mClass, hashCodeAsVersion)
        {
            Scope = scope;
        }

        #endregion

        #region IAbstractContent

        #region IScopedContentAbstract
        public virtual string Name
        {
            get
            {
                string name;
                if(TryGetPropertyValue(NAME_PROPERTY_NAME, out name))
                {
                    return name;
                }
                return "";
            }
        }
        public virtual string Description
        {
            get
            {
                string description;
                if(TryGetPropertyValue(DESCR_PROPERTY_NAME, out description))
                {
                    return description;
                }
                return "";
            }
        }
        /// <summary>
        /// Read from GROUPID, and 0 when absent. The setter discards its value, so the number
        /// changes only through the underlying property.
        /// </summary>
        public virtual int GroupID
        {
            get
            {
                int groupId;
                if(TryGetPropertyValue("GROUPID", out groupId))
                {
                    return groupId;
                }
                return 0;
            }
            set { }
        }
        /// <summary>
        /// Follows the same pattern as GroupID, reading ORDERID and returning 0 when it is absent;
        /// assignments are ignored.
        /// </summary>
        public virtual int OrderID
        {
            get
            {
                int orderId;
                if(TryGetPropertyValue("ORDERID", out orderId))
                {
                    return orderId;
                }
                return 0;
            }
            set { }
        }
        #endregion

        /// <summary>
        /// Sorted-item properties of a SystemDesignMetaProperty are writable whenever a scope
        /// exists, without asking the scope. With no scope, a null property or no meta property,
        /// the update is refused.
        /// </summary>
        protected override bool UpdateOnPropertyAllowed(BaseProperty property)
        {
            if (Scope != null && property != null && property.MetaProperty != null)
            {
                if ((property.MetaProperty is SystemDesignMetaProperty) && ((SystemDesignMetaProperty)(property.MetaProperty)).IsSortedItemProperty)
                {
                    return true;
                }
                return Scope.WriteAccessOnProperty(property.MetaProperty);
            }
            return false;
        }

        /// <summary>
        /// With a scope set, a name not among the scope's meta properties gives null even if the
        /// base class knows it. Names are compared case-sensitively through string.Equals.
        /// </summary>
        public override MetaProperty GetMetaProperty(string propertyName)
        {
            if (Scope != null)
            {
                foreach(MetaProperty mProperty in Scope.MetaProperties())
                {
                    if (mProperty.Name.Equals(propertyName))
                        return mProperty;
                }
                return null;
            }
            return base.GetMetaProperty(propertyName);
        }
        #endregion
        #region ContractContentImplementation
        IMetaProperty IContentAbstract.GetMetaProperty(string propertyName)
        {
            return GetMetaProperty(propertyName);
        }
        IBaseClass IContentAbstract.OriginContent
        {
            get { return OriginContent; }
        }
        List<IBaseProperty> IContentAbstract.Properties
        {
            get
            {
                List<IBaseProperty> baseProperties = new List<IBaseProperty>();
                foreach (BaseProperty prop in Properties)
                {
                    // Properties that convert to null are left out, so the contract list can be
                    // shorter than Properties.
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

        /// <summary>
        /// The property is added to the base before its rights are recorded. An earlier entry under
        /// the same name is removed first, so Dictionary.Add does not throw on the duplicate key.
        /// </summary>
        public virtual void AddProperty(BaseProperty property, GroupRight[] groupRights)
        {
            base.AddProperty(property);
            if(m_propertyRights.ContainsKey(property.Name))
            {
                m_propertyRights.Remove(property.Name);
            }
            m_propertyRights.Add(property.Name, groupRights);
        }

        /// <summary>
        /// Returns null for a null or empty name, an origin that is not a ContentClass, a name with
        /// no stored rights, or when the origin itself returns null. Otherwise the origin's
        /// CustomPropertyGroupRights decides the final rights from the stored ones.
        /// </summary>
        public GroupRight[] GetPropertyRights(string propertyName)
        {
            GroupRight[] groupRights;
            if(!string.IsNullOrEmpty(propertyName) && OriginContent != null && OriginContent is ContentClass && m_propertyRights.TryGetValue(propertyName, out groupRights))
            {
                IEnumerable<GroupRight> cgRights = ((ContentClass)OriginContent).CustomPropertyGroupRights(propertyName, groupRights);
                if (cgRights != null)
                    return cgRights.ToArray();
            }
            return null;
        }
        /// <summary>
        /// Holds the raw rights assigned through GroupRights. The getter never returns this value
        /// directly.
        /// </summary>
        GroupRight[] m_groupRights { get; set; }
        [System.ComponentModel.TypeConverter(typeof(Kernel.Classes.Format.ServiceGroupRightArrayConverter))]
        public virtual GroupRight[] GroupRights
        {
            // Reads are filtered through the origin content's CustomGroupRights, so the value read
            // back can differ from the value set. The result is null when the origin is not a
            // ContentClass.
            get
            {
                if(OriginContent != null && OriginContent is ContentClass)
                {
                    IEnumerable<GroupRight> cgRights = ((ContentClass)OriginContent).CustomGroupRights(m_groupRights);
                    if (cgRights != null)
                        return cgRights.ToArray();
                }
                return null;
            }
            set { m_groupRights = value; }
        }
        /// <summary>
        /// Returns null unless the origin content implements IOSSpecificContent.
        /// </summary>
        public virtual CYVIVEX.Service.DTO.V220.OSTypes[] ValidOSTypes()
        {
            if (OriginContent is IOSSpecificContent)
                return ((IOSSpecificContent)OriginContent).ValidOSTypes();
            return null;
        }
    }
}
