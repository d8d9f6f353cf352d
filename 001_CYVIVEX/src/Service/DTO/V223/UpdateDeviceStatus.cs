using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    /// <summary>
    /// Push Device Information to Server including useful device information
    /// </summary>
    [Serializable]
    [DataContract]
    public class UpdateDeviceStatus : PushDTO
    {
        /// <summary>
        /// Status code for devices. 0 is success, all other values mean different results 
        /// </summary>
        [DataMember]
        public virtual int StatusCode { get; set; }
    }
}
