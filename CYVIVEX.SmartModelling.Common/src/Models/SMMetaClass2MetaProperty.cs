using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// The link that puts a meta property on a meta class, with what the class says about the
    /// property: its name and description there, its order, whether value changes are logged and
    /// whether the link comes from an ancestor (IsInherited).
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMMetaClass2MetaProperty : SMObject
    {
        [DataMember]
        public SMMetaClass MetaClass { get; set; }

        [DataMember]
        public SMMetaProperty MetaProperty { get; set; }

        [DataMember]
        public int OrderID { get; set; }

        [DataMember]
        public bool ChangeLogActive { get; set; }

        [DataMember]
        public bool IsInherited { get; set; }
    }
}
