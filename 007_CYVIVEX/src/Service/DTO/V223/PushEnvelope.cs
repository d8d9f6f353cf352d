using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    [DataContract]
    public class PushEnvelope : ErrorContainer
    {
  
        [DataMember]
        public virtual System.Guid PushStatusID { get; set; }

        /// <summary>
        /// Shows whether all the pushes were successful or not.
        /// </summary>
        [DataMember]
        public virtual bool OK { get; set; }

        /// <summary>
        /// Subtypes come from PushDTO's known types.
        /// </summary>
        [DataMember]
        public virtual PushDTO[] Data { get; set; }
    }
}
