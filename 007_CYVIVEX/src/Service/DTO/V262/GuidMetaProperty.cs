/*
 * Extends the V262 meta property contract with an optional FilterQuery id, serialized as null when
 * unset.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.Service.DTO.V244;
using CYVIVEX.Service.DTO.V260;
using CYVIVEX.Kernel.Interfaces;
using CYVIVEX.Service.DTO.V262;

namespace CYVIVEX.Service.DTO.V262
{
    [DataContract]
    public class GuidMetaProperty : MetaProperty
    {
        /// <summary>
        /// Filter to be applied
        /// </summary>
        [DataMember]
        public Guid? FilterQuery { get; set; }
    }
}
