using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V243
{
    /// <summary>
    /// an URL of a service together with its type
    /// </summary>
    [DataContract]
    public class ServiceURLInformation
    {
        /// <summary>
        /// the type of the URL
        /// </summary>
        [DataMember]
        public ServiceURLType URLType { get; set; }

        /// <summary>
        /// the URL itself
        /// </summary>
        [DataMember]
        public string URL { get; set; }
    }
}
