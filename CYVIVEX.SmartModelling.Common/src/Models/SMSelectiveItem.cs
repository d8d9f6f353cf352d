using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// Smart model of one item of a selective list: its value and the list it belongs to.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMSelectiveItem : SMObject
    {
        [DataMember]
        public object Value { get; set; }

        [DataMember]
        public SMSelectiveList SelectiveList { get; set; }
    }
}
