using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    /// <summary>
    /// base class to transport different kind of parameters (e.g. application,location,time,battery)
    /// 
    /// </summary>
    /// <remarks>
    /// constants of information types within the push parameters (packed per type in int) in addition the n-th instance
    /// of the same information type (usually it is 0)
    /// </remarks>
    [Serializable]
    [DataContract]
    [KnownType(typeof(TypedPushParameter<String>))]
    [KnownType(typeof(TypedPushParameter<GeoData>))]
    [KnownType(typeof(TypedPushParameter<Guid>))]
    [XmlInclude(typeof(TypedPushParameter<String>))]
    [XmlInclude(typeof(TypedPushParameter<GeoData>))]
    [XmlInclude(typeof(TypedPushParameter<Guid>))]
    public abstract class PushParameter
    {
        /// <summary>
        /// returns the instance that has applied by the object initializer
        /// </summary>
        [DataMember]
        public virtual int ParameterID { get; set; }
    }
}
