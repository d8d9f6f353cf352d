using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    /// <summary>
    /// represents all the information about push criterions of one push template.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PushUpdateDefinition
    {
        /// <summary>
        /// pulished data in this method invokation
        /// </summary>
        [DataMember]
        public virtual PushDTO Data { get; set; }
        
        /// <summary>
        /// pull criteria
        /// </summary>
        [DataMember]
        public virtual PushCriterion[] criteria { get; set; }
    }
}
