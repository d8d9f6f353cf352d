using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    // Push-Methodik

    /// <summary>
    /// this class serves as wrapper class for the different kind of content and meta data and enriches the result with further management information
    /// </summary>
    [Serializable]
    [DataContract]
    public class PushEnvelope : ErrorContainer
    {
        /// <summary>
        /// gets or sets the identifier of the push status
        /// </summary>
        [DataMember]
        public virtual Guid PushStatusID { get; set; }

        /// <summary>
        /// returns that the processed push has ended with a valid state
        /// </summary>
        [DataMember]
        public virtual bool OK { get; set; }

        /// <summary>
        /// content to be transmitted. 
        /// </summary>
        /// <remarks>
        /// this class is an abstract container for many other special kind of content
        /// </remarks>
        [DataMember]
        public virtual PushDTO[] Data { get; set; }
    }
}
