using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using CYVIVEX.Content.ACM;

namespace CYVIVEX.Service
{
    /// <summary>
    /// Serializable content object of the service (server flavour). The versioned subclasses are
    /// listed as known types so they travel where this base type is declared.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(CYVIVEX.Service.DTO.V260.CyvivexContent))]
    [KnownType(typeof(CYVIVEX.Service.DTO.V240.CyvivexContent))]
    [KnownType(typeof(CyvivexContent))]
    public partial class CyvivexContent : IEquatable<CyvivexContent>, CYVIVEX.Kernel.Interfaces.IUniqueIdentifiable, IACMCyvivexContent
    {
        [DataMember]
        public virtual Guid UID { get; set; }

        [DataMember]
        public string[] DisplayStrings { get; set; }

        [DataMember]
        public Guid MetaClassID { get; set; }

        [DataMember]
        public PropertyValue[] PropertyValues { get; set; }

        [DataMember]
        public virtual int Version { get; set; }

        [DataMember]
        public virtual bool IsDeleted { get; set; }

        /// <summary>
        /// The kernel object this content was serialized from. Not sent (no DataMember, XmlIgnore).
        /// </summary>
        [XmlIgnore]
        public IACMCyvivexContent OriginContent { get; set; }

        /// <summary>
        /// A new array, so changing it does not change PropertyValues; empty when there are none.
        /// </summary>
        public virtual IACMPropertyValue[] GetPropertyValues()
        {
            List<IACMPropertyValue> ret = new List<IACMPropertyValue>();
            if (this.PropertyValues != null)
            {
                ret.AddRange(this.PropertyValues);
            }
            return ret.ToArray();
        }

        public override bool Equals(object obj)
        {
            return (obj is CyvivexContent && Equals((CyvivexContent)obj));
        }

        /// <summary>
        /// Compares UID, DisplayStrings, MetaClassID and PropertyValues; Version and IsDeleted take
        /// no part.
        /// </summary>
        public bool Equals(CyvivexContent toCompare)
        {
            if (toCompare == null)
                return false;
            if (!this.UID.Equals(toCompare.UID))
                return false;
            if (!CYVIVEX.Kernel.DataComparationUtil.CompareList(this.DisplayStrings, toCompare.DisplayStrings))
                return false;
            if (!this.MetaClassID.Equals(toCompare.MetaClassID))
                return false;
            return CYVIVEX.Kernel.DataComparationUtil.CompareList(this.PropertyValues, toCompare.PropertyValues);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
