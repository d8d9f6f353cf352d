/*
 * The abstract push parameter with an integer id. The string and GeoData typed subclasses are
 * registered so that they serialize through this base.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.Service.DTO.V223
{
    [DataContract]
    [KnownType(typeof(TypedPushParameter<string>))]
    [KnownType(typeof(TypedPushParameter<GeoData>))]
    
    [XmlInclude(typeof (TypedPushParameter<string>))]
    [XmlInclude(typeof (TypedPushParameter<GeoData>))]
    public abstract class PushParameter
    {
        [DataMember]
        public virtual int ParameterID { get; set; }
    }
}
