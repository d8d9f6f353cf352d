/*
 * Empty base for relations whose KnownType attributes let the data contract serializer carry all
 * three relation subclasses through fields of this type, such as ChangedRelations.
 */
using System.Runtime.Serialization;
using CYVIVEX.Service;

namespace CYVIVEX.Service.DTO.V211
{
    [DataContract(Name = "TreeItemRelationBase", Namespace = "http://tempuri.org/CYVIVEX.Service.DTO.V211.xsd")]
    [KnownType(typeof(TreeItemRelation))]
    [KnownType(typeof(RootTreeItemRelation))]
    [KnownType(typeof(InfrastructureTreeItemRelation))]
    public class TreeItemRelationBase
    {
    }
}
