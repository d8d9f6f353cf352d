using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// Smart model of a relation between two meta classes (left to right).
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMRelation : SMObject
    {
        [DataMember]
        public SMMetaClass LeftTargetMetaClass { get; set; }

        [DataMember]
        public SMMetaClass RightTargetMetaClass { get; set; }
    }
}
