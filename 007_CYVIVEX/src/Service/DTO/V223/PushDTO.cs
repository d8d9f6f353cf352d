/*
 * The abstract base for push messages, each identified by a PushID. Four subclasses are registered
 * with both serializers, so arrays typed as PushDTO can carry any of them.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using CYVIVEX.Service.DTO.V243;

namespace CYVIVEX.Service.DTO.V223
{
    [DataContract]
    [KnownType(typeof(UpdateContentHierarchy))]
    [KnownType(typeof(UpdateMetaDefinitions))]
    [KnownType(typeof(UpdateDeviceStatus))]
    [KnownType(typeof(PopUpText))]

    [XmlInclude(typeof (UpdateContentHierarchy))]
    [XmlInclude(typeof (UpdateMetaDefinitions))]
    [XmlInclude(typeof (UpdateDeviceStatus))]
    [XmlInclude(typeof (PopUpText))]
    public abstract class PushDTO
    {
        [DataMember]
        public virtual Guid PushID { get; set; }
    }
}
