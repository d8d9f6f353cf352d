using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    // Pull-Answers

    /// <summary>
    /// represents all the information about push criterions of one push template.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PushParameterInformation : ErrorContainer
    {
        /// <summary>
        /// push message parameter(s)
        /// </summary>
        [DataMember]
        public virtual PushParameter[] Data { get; set; }
    }
}
