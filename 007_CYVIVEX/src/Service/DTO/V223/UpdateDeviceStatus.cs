/*
 * A push message that carries a single integer status code.
 */
using System.Runtime.Serialization;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.Service.DTO.V223
{
    [DataContract]
    public class UpdateDeviceStatus : PushDTO
    {
        [DataMember]
        public virtual int StatusCode { get; set; }
        
    }
}
