using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    /// <summary>
    /// psuh arguments for the event handler. in the case of push failture these args are use (exception handling).
    /// </summary>
	[Serializable]
    [DataContract]
    public class PushDataArguments
    {
        /// <summary>
        /// Name of the Device which push data cloud not be sent to
        /// </summary>
        [DataMember]
        public string[] FailedPushes { get; set; }

        /// <summary>
        /// the content of the push to be . this data treated as backup in case of push-fastill the exception situation
        /// </summary>
        [DataMember]
        public PushParameter[] PushParams { get; set; }
    }
}
