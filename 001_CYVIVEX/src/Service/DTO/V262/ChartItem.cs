using System;
using System.ServiceModel;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V262
{
#if SILVERLIGHT
    [DataContract(Name = "ChartItem", Namespace = "http://tempuri.org/CYVIVEX.Service.DTO.V262.xsd")]
    [Bindable(true)]
#else
    [DataContract(Name = "ChartItem", Namespace = "http://tempuri.org/CYVIVEX.Service.DTO.V262.xsd")]
    [Serializable]
#endif
    public class ChartItem
    {
        [DataMember(IsRequired = true, Order = 5, EmitDefaultValue = true)]
        public object XValue { get; set; }

        [DataMember(IsRequired = true, Order = 10, EmitDefaultValue = true)]
        public object YValue { get; set; }
    }
}
