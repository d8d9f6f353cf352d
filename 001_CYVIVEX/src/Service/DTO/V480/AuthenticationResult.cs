using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V480
{
    /// <summary>
    ///
    /// </summary>
    [DataContract]
    [Serializable]
    public class AuthenticationResult : V260.AuthenticationResult
    {
        /// <summary>
        /// Authentication result that adds licensing state and the heartbeat sync threshold.
        /// </summary>
        public AuthenticationResult()
            : base()
        {
        }

        /// <summary>
        /// Flag indicates whether authenticated session has a license assigned or not
        /// </summary>
        [DataMember]
        public bool Licensed { get; set; }

        /// <summary>
        /// Gets max heartbeat interval in seconds 
        /// The licensing of applications will be synchronized, when flag Licensed returned by the authenticatoin processing is false.
        /// When resyncronizing is running and the current heartbeat frequency is greater than the value SyncThreshold the running heartbeat 
        /// is stopped and started with the frequency of the SyncThreshhold to avoid heartbeat timeout exceeding while resynchronizing with the CYVIVEX Authorization Service
        /// </summary>
        [DataMember]
        public int SyncThreshold { get; set; }
    }
}
