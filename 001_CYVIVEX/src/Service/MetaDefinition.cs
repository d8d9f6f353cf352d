using System;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;

using CYVIVEX.Kernel;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;

using CYVIVEX.Service.Tool;

namespace CYVIVEX.Service
{
    /// <summary>
    /// Service contract for a meta definition. It is filled from the domain model and can be copied
    /// into an older contract version through Downgrade.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CYVIVEX.Service.DTO.V250.MetaDefinition))]
    [KnownType(typeof(CYVIVEX.Service.DTO.V240.MetaDefinition))]
    [KnownType(typeof(CYVIVEX.Service.MetaDefinition))]
    public class MetaDefinition : DTOInstance, IACMMetaDefintion, IEquatable<MetaDefinition>
    {
        /// <summary>
        ///  contains multi language items
        /// </summary>
        internal virtual MetaDefsMultiLangText MultiLanguageItem { get; set; }
        /// <summary>
        /// Contains validity border information
        /// </summary>
        internal virtual MetaDefsValidityBorderItem[] ValidityBorderItems { get; set; }
        /// <summary>
        /// Contains meta property name of hash relevant properties
        /// </summary>
        internal virtual MetaDefsMultiStrings HashRelevantPropertyNames { get; set; }

        public MetaDefinition(ServiceVersions version)
        {
            this.ServiceVersion = version;
        }

        /// <summary>
        /// Downgrade the object
        /// </summary>
        /// <param name="targetMetaDef">The target object after downgrade</param>
        public virtual void Downgrade(CYVIVEX.Service.MetaDefinition targetMetaDef)
        {
            // Only the listed members are copied; meta properties and selective lists are not.
            // Arrays are shared with the target rather than cloned.
            if (targetMetaDef != null)
            {
                targetMetaDef.ID = this.ID;
                targetMetaDef.DisplayString = this.DisplayString;
                targetMetaDef.SystemIdentifier = this.SystemIdentifier;
                targetMetaDef.ClassType = this.ClassType;
                targetMetaDef.ChildDefinitions = this.ChildDefinitions;
                targetMetaDef.Image = this.Image;
                targetMetaDef.Classifications = this.Classifications;
            }
        }

        private List<MetaProperty> metaProperties = null;

        /// <summary>
        /// The contract type of the new property is picked from this definition's service version
        /// and the property type, then filled from the domain property and class.
        /// </summary>
        public virtual IACMMetaProperty AddMetaProperty(IMetaProperty metaProperty, IMetaClass metaClass)
        {
            if (this.metaProperties == null)
            {
                this.metaProperties = new List<MetaProperty>();
            }
            MetaProperty newMetaProperty = DataFactory.CreateMetaPropertyInstance(this.ServiceVersion, metaProperty.PropertyType);
            newMetaProperty.Init(metaProperty, metaClass);
            this.metaProperties.Add(newMetaProperty);
            return newMetaProperty;
        }

        private Dictionary<Guid, SelectiveList> selectiveLists = null;

        /// <summary>
        /// Add selective list
        /// </summary>
        /// <param name="selectiveList">The selective list</param>
        /// <returns>true, if the selective list was added, else false</returns>
        public virtual bool AddSelectiveList(ISelectiveList selectiveList)
        {
            if (this.selectiveLists == null)
            {
                this.selectiveLists = new Dictionary<Guid, SelectiveList>();
            }
            // Lists are keyed by UID, so a second list with the same UID is ignored and false is
            // returned. A list with no items is never added.
            if (selectiveList != null && !this.selectiveLists.ContainsKey(selectiveList.UID))
            {
                if ((selectiveList.Items() != null) && (selectiveList.Items().Count > 0))
                {
                    // The factory may return null for this service version, and in that case
                    // nothing is added.
                    SelectiveList service = DataFactory.CreateSelectiveListInstance(ServiceVersion);
                    if (service != null)
                    {
                        service.Init(selectiveList);
                        this.selectiveLists.Add(selectiveList.UID, service);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gets all selective lists
        /// </summary>
        /// <returns>The selective lists</returns>
        internal virtual List<SelectiveList> SelectiveLists()
        {
            // Returns null, not an empty list, when no selective list was ever added.
            if (this.selectiveLists != null)
            {
                return this.selectiveLists.Values.ToList();
            }
            return null;
        }

        /// <summary>
        /// Sets the international descriptions
        /// </summary>
        /// <param name="descriptions">The descriptions.
        /// 0-th; german
        /// 1-th: english
        /// 2-th: the rest of languages
        /// </param>
        public virtual void SetInternationalDescriptions(string[] descriptions)
        {
            // A null or empty array leaves any existing multi-language item in place.
            if (descriptions != null && descriptions.Length > 0)
            {
                this.MultiLanguageItem = new MetaDefsMultiLangText(this.ID, descriptions);
            }
        }

        #region Properties

        /// <summary>
        /// ID
        /// </summary>
        [DataMember]
        public Guid ID { get; set; }

        /// <summary>
        /// DisplayString
        /// </summary>
        [DataMember]
        public string DisplayString { get; set; }

        /// <summary>
        /// SystemIdentifier
        /// </summary>
        [DataMember]
        public int SystemIdentifier { get; set; }

        /// <summary>
        /// ClassType
        /// </summary>
        [DataMember]
        public int ClassType { get; set; }

        /// <summary>
        /// The meta properties
        /// </summary>
        [DataMember]
        public virtual MetaProperty[] MetaProperties
        {
            get
            {
                // Never returns null; with no properties the result is an empty array, and each
                // call gives a fresh copy.
                if (metaProperties == null)
                {
                    return new MetaProperty[0];
                }
                else
                {
                    return this.metaProperties.ToArray();
                }
            }
            set
            {
                if (value == null)
                {
                    // Assigning null clears the properties, and the getter then returns an empty
                    // array.
                    this.metaProperties = null;
                }
                else
                {
                    this.metaProperties = new List<MetaProperty>();
                    this.metaProperties.AddRange(value);
                }
            }
        }

        /// <summary>
        /// The child definitions
        /// </summary>
        [DataMember]
        public Guid[] ChildDefinitions { get; set; }

        /// <summary>
        /// The image as base64 string
        /// </summary>
        [DataMember]
        public byte[] Image { get; set; }

        /// <summary>
        /// The classification
        /// </summary>
        [DataMember]
        public Guid[] Classifications { get; set; }

        #endregion

        #region IEquatable

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object. </param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false. </returns>
        public override bool Equals(object obj)
        {
            if (obj is MetaDefinition)
                return Equals((MetaDefinition)obj);
            return false;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="toCompare">The object to compare with the current object. </param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false. </returns>
        public bool Equals(MetaDefinition toCompare)
        {
            if (toCompare != null)
            {
                if (this.ID != null)
                {
                    if (!ID.Equals(toCompare.ID)) return false;
                }
                else
                {
                    if (toCompare.ID != null)
                        return false;
                }

                // DisplayString is compared by value here.
                if (this.DisplayString != null)
                {
                    if (!this.DisplayString.Equals(toCompare.DisplayString))
                        return false;
                }
                else
                {
                    if (toCompare.DisplayString != null)
                        return false;
                }

                // SystemIdentifier and ClassType must match.
                if (!SystemIdentifier.Equals(toCompare.SystemIdentifier)) return false;
                if (!ClassType.Equals(toCompare.ClassType)) return false;

                if (!DataComparationUtil.CompareList(this.MetaProperties, toCompare.MetaProperties)) return false;
                if (!DataComparationUtil.CompareList(this.ChildDefinitions, toCompare.ChildDefinitions)) return false;

                // Image arrays are compared by content, so two separate arrays with the same bytes
                // are equal.
                if (this.Image != null)
                {
                    if (toCompare.Image == null || !Image.SequenceEqual(toCompare.Image))
                    {
                        return false;
                    }
                }
                else
                {
                    if (toCompare.Image != null)
                    {
                        return false;
                    }
                }


                if (this.Classifications != null)
                {
                    if (!DataComparationUtil.CompareList(this.Classifications, toCompare.Classifications))
                    {
                        return false;
                    }
                }
                else
                {
                    if (toCompare.Classifications != null)
                    {
                        return false;
                    }
                }

                return true;

            }
            return false;
        }

        #endregion

        /// <summary>
        /// Collects the distinct, non-empty selective list UIDs referenced by the meta properties,
        /// in the order they first appear.
        /// </summary>
        public virtual Guid[] SelectiveListUids()
        {
            List<Guid> uids = new List<Guid>();
            foreach (MetaProperty m in this.MetaProperties)
            {
                if (m.SelectiveList.HasValue)
                {
                    Guid selListUid = m.SelectiveList.Value;
                    if (!selListUid.Equals(Guid.Empty))
                    {
                        if (!uids.Contains(selListUid))
                        {
                            uids.Add(selListUid);
                        }
                    }
                }
            }
            return uids.ToArray();
        }


        /// <summary>
        /// Sets the validity border information
        /// </summary>
        /// <param name="validityItems"></param>
        public virtual void SetValidityBorderInformation(MetaDefsValidityBorderItem[] validityItems)
        {
            this.ValidityBorderItems = validityItems;
        }

        /// <summary>
        /// Sets the hash relevant meta property names
        /// </summary>
        /// <param name="propertyNames"></param>
        public virtual void SetHashRelevantPropertyNames(string[] propertyNames)
        {
            // A null or empty array leaves the previous names unchanged.
            if (propertyNames != null && propertyNames.Length > 0)
            {
                this.HashRelevantPropertyNames = new MetaDefsMultiStrings(this.ID, propertyNames);
            }
        }
    }
}
