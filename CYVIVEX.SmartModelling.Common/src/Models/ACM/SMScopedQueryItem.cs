using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models.Enum;

namespace CYVIVEX.SmartModelling.Common.Models.ACM
{
    /// <summary>
    /// A query item shown in a scoped query: its visibility, order and priority there.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMScopedQueryItem : SMScopedObject<SMQueryItem>
    {
        [DataMember]
        public SMScopedQuery Scope { get; set; }

        [DataMember]
        public SMACMStatus ACMStatus { get; set; }

        [DataMember]
        public int OrderID { get; set; }

        [DataMember]
        public int Priority { get; set; }
    }
}
