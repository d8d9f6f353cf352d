/*
 * Additional information that counts a content item's children in total and the children that are
 * documents.
 */
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V250
{
    [DataContract]
    public class ChildHierarchyInformation : BaseAdditionalInformation, IHierarchyInformation
    {
        [DataMember]
        public virtual int TotalChildren { get; set; }

        [DataMember]
        public virtual int DocumentChildren { get; set; }

    }
}
