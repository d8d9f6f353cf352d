/*
 * Empty base type whose KnownType attributes let the data contract serializer accept its three
 * subclasses wherever this type is declared.
 */
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V211
{
    [DataContract(Name = "HierarchyStartingPointBase", Namespace = "http://tempuri.org/CYVIVEX.Service.DTO.V211.xsd")]
    [KnownType(typeof(HierarchyStartingPoint))]
    [KnownType(typeof(HierarchyRoot))]
    [KnownType(typeof(HierarchyInfrastructure))]
    public class HierarchyStartingPointBase
    {
    }
}
