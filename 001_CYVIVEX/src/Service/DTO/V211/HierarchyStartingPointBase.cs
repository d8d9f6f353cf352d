using System.ServiceModel;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V211
{
#if SILVERLIGHT
        [DataContract(Name = "HierarchyStartingPointBase", Namespace = "http://tempuri.org/CYVIVEX.Service.DTO.V211.xsd")]
        [KnownType(typeof(HierarchyStartingPoint))]
        [KnownType(typeof(HierarchyRoot))]
        [KnownType(typeof(HierarchyInfrastructure))]
#else
        [DataContract(Name = "HierarchyStartingPointBase", Namespace = "http://tempuri.org/CYVIVEX.Service.DTO.V211.xsd")]
        [KnownType(typeof(HierarchyStartingPoint))]
        [KnownType(typeof(HierarchyRoot))]
        [KnownType(typeof(HierarchyInfrastructure))]
#endif
    public class HierarchyStartingPointBase
    {
    }
}
