using System.Runtime.Serialization;
using System.Xml.Serialization;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.Service.DTO.V223
{
    /// <summary>
    /// class includes details of the results of a authentication call
    /// </summary>
    [DataContract]
    [KnownType(typeof(CYVIVEX.Service.DTO.V260.AuthenticationResult))]
    [KnownType(typeof(CYVIVEX.Service.DTO.V480.AuthenticationResult))]
    public class AuthenticationResult
    {
        /// <summary>
        /// error code of the authentication call
        /// </summary>
        [DataMember]
        public int ErrorCode { get; set; }

        /// <summary>
        /// the token as output of a successful login attempt
        /// </summary>
        [DataMember]
        public string Token { get; set; }
    }
}
