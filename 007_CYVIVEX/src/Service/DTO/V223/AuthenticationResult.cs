/*
 * A base authentication result with an error code and a token. The V260 subclass is registered so
 * it can be sent where this type is declared.
 */
using System.Runtime.Serialization;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.Service.DTO.V223
{
    [DataContract]
    [KnownType(typeof(V260.AuthenticationResult))]
    public class AuthenticationResult
    {
        [DataMember]
        public int ErrorCode { get; set; }

        [DataMember]
        public string Token { get; set; }
    }
}
