using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models.ACM
{
    /// <summary>
    /// A connection between two scopes of a context, from the parent class's scope to the child
    /// class's: either through a relation (UsesRelation) or through a link property of the child;
    /// SMObject holds that relation or meta property.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMScopedConnection : SMScopedObject<SMObject>
    {
        [DataMember]
        public SMContext Context { get; set; }

        [DataMember]
        public SMMetaClass Parent { get; set; }

        [DataMember]
        public SMMetaClass Child { get; set; }

        [DataMember]
        public bool UsesRelation { get; set; }
    }
}
