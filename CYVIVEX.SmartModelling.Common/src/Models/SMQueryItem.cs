using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// Smart model of one filter of a query: the property (Link) compared by Operator with
    /// FilterValue.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMQueryItem : SMObject, IScopable
    {
        [DataMember]
        public SMQuery Query { get; set; }

        [DataMember]
        public string Link { get; set; }

        [DataMember]
        public string Operator { get; set; }

        [DataMember]
        public object FilterValue { get; set; }
    }
}
