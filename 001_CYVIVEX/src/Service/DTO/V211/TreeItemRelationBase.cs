using System.ServiceModel;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V211
{
#if SILVERLIGHT
        [DataContract(Name = "TreeItemRelationBase", Namespace = "http://tempuri.org/CYVIVEX.Service.DTO.V211.xsd")]
        [KnownType(typeof(TreeItemRelation))]
        [KnownType(typeof(RootTreeItemRelation))]
        [KnownType(typeof(InfrastructureTreeItemRelation))]

#else
        [DataContract(Name = "TreeItemRelationBase", Namespace = "http://tempuri.org/CYVIVEX.Service.DTO.V211.xsd")]
        [KnownType(typeof(TreeItemRelation))]
        [KnownType(typeof(RootTreeItemRelation))]
        [KnownType(typeof(InfrastructureTreeItemRelation))]
#endif
    public class TreeItemRelationBase
    {
    }
}
