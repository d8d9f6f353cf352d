using System.ServiceModel;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V262
{
#if SILVERLIGHT
    [DataContract(Name = "ChartAxis", Namespace = "http://tempuri.org/CYVIVEX.Service.DTO.V262.xsd")]
#else
    [DataContract(Name = "ChartAxis", Namespace = "http://tempuri.org/CYVIVEX.Service.DTO.V262.xsd")]
#endif
    public class ChartAxis
    {
        [DataMember(IsRequired = true, Order = 5, EmitDefaultValue = true)]
        public string Header { get; set; }

        [DataMember(IsRequired = true, Order = 10, EmitDefaultValue = true)]
        public double Interval { get; set; }

        [DataMember(IsRequired = true, Order = 15, EmitDefaultValue = true)]
        public int DateTimeIntervalType { get; set; }

        [DataMember(IsRequired = false, Order = 20, EmitDefaultValue = false)]
        public string LabelFormat { get; set; }

        [DataMember(IsRequired = false, Order = 25, EmitDefaultValue = false)]
        public object Minimum { get; set; }

        [DataMember(IsRequired = false, Order = 30, EmitDefaultValue = false)]
        public object Maximum { get; set; }
    }
}
