/*
 * Data-contract result that extends ErrorContainer with a PushStatusID, an OK flag and an array of
 * PushUpdateData items.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    [DataContract]
    public class PushUpdateInformation : ErrorContainer
    {


        [DataMember]
        public virtual Guid PushStatusID
        {
            get;
            set;
        }

        [DataMember]
        public virtual bool OK
        {
            get;
            set;
        }

        /// <summary>
        /// Each element may be any subclass registered on PushUpdateData; the array is null until
        /// set.
        /// </summary>
        [DataMember]
        public virtual PushUpdateData[] Data
        {
            get;
            set;
        }

        public PushUpdateInformation() { }
    }
}
