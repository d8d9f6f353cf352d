/*
 * The abstract base for additional content information; ChildHierarchyInformation is registered as
 * a known subtype.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CYVIVEX.Service.DTO.V250
{
    [DataContract]
    [KnownType(typeof(ChildHierarchyInformation))]
    [XmlInclude(typeof(ChildHierarchyInformation))]
    public abstract class BaseAdditionalInformation 
    {
    }
}
