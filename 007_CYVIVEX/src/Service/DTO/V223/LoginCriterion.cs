/*
 * Push criterion, serialized as a data contract, that carries one Guid, LoginID.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    [DataContract]
    public class LoginCriterion : PushCriterion
    {


        /// <summary>
        /// Stays Guid.Empty when not set.
        /// </summary>
        [DataMember]
        public virtual Guid LoginID
        {
            get;
            set;
        }

        public LoginCriterion() { }
    }
}
