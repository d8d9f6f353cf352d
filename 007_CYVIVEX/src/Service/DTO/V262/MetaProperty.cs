
/*
 * Adds a nullable LockStatus member to the V244 meta property contract.
 */
namespace CYVIVEX.Service.DTO.V262
{
    using System.Runtime.Serialization;

    [DataContract]
    public class MetaProperty : DTO.V244.MetaProperty
    {
        [DataMember]
        public int? LockStatus { get; set; }
    }
}
