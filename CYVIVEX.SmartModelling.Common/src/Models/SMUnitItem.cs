using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// Smart model of a unit item (e.g. mm of the unit length): value in the base unit = value *
    /// Factor + Offset.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMUnitItem : SMObject
    {
        [DataMember]
        public SMUnit UnitBase { get; set; }

        [DataMember]
        public string Symbol { get; set; }

        [DataMember]
        public double Factor { get; set; }

        [DataMember]
        public double Offset { get; set; }
    }
}
