/*
 * Identifies a property value by the content it belongs to and the meta property that defines it.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V244
{
    [DataContract]
    public class PropertyKey
    {
            [DataMember]
            public Guid ContentID { get; set; }

            [DataMember]
            public Guid MetaPropertyID { get; set; }
    }
}
