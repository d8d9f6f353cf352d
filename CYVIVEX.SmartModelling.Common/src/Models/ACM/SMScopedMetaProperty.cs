using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models.Enum;

namespace CYVIVEX.SmartModelling.Common.Models.ACM
{
    /// <summary>
    /// A meta property shown in a scoped meta class: its visibility there and its order.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMScopedMetaProperty : SMScopedObject<SMMetaProperty>
    {
        [DataMember]
        public SMScopedMetaClass Scope { get; set; }

        [DataMember]
        public SMACMStatus ACMStatus { get; set; }

        [DataMember]
        public int OrderID { get; set; }
    }
}
