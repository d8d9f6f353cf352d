using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// One property value of an instance: the meta property it is a value of and the value.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMProperty : SMObject
    {
        [DataMember]
        public SMMetaProperty MetaProperty { get; set; }

        [DataMember]
        public object Value { get; set; }
    }
}
