using System;
using System.ServiceModel;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V262
{
#if SILVERLIGHT
    [DataContract(Name = "ChartValueSeries", Namespace = "http://tempuri.org/CYVIVEX.Service.DTO.V262.xsd")]
    [Bindable(true)]
#else
    [DataContract(Name = "ChartValueSeries", Namespace = "http://tempuri.org/CYVIVEX.Service.DTO.V262.xsd")]
    [Serializable]
#endif
    public class ChartValueSeries
    {
        [DataMember(IsRequired = true, Order = 5, EmitDefaultValue = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true, Order = 10, EmitDefaultValue = true)]
        public int Color { get; set; }

        [DataMember(IsRequired = true, Order = 15, EmitDefaultValue = true)]
        public ChartItem[] Items { get; set; }
    }
}
