/*
 * Abstract base for pushed update payloads that carries the PushID common to each; KnownType and
 * XmlInclude register the three update subclasses so both serializers can resolve them
 * polymorphically.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    [DataContract]
    [KnownType(typeof(UpdateContentHierarchy))]
    [KnownType(typeof(UpdateMetaDefinitions))]
    [KnownType(typeof(UpdateDeviceStatus))]
    [XmlInclude(typeof(UpdateContentHierarchy))]
    [XmlInclude(typeof(UpdateMetaDefinitions))]
    [XmlInclude(typeof(UpdateDeviceStatus))]
    public abstract class PushUpdateData
    {
        [DataMember]
        public virtual Guid PushID
        {
            get;
            set;
        }

        protected PushUpdateData() { }
    }
}
