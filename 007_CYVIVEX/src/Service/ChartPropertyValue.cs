/*
 * Carries a ChartData as a property value; GetValue exposes it to PropertyValue's inherited
 * Equals, which compares it by reference.
 */
using System.Runtime.Serialization;
using CYVIVEX.Kernel.Geography;
using CYVIVEX.Service.DTO.V262;

namespace CYVIVEX.Service
{
    [DataContract]
    public class ChartPropertyValue : PropertyValue
    {
        [DataMember]
        public ChartData Value { get; set; }

        public override object GetValue()
        {
            return Value;
        }
    }
}
