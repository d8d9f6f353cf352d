using System.ServiceModel;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V211
{
#if SILVERLIGHT
    [DataContract(Name = "HierarchyDeltaArguments", Namespace = "http://tempuri.org/CYVIVEX.Service.DTO.V211.xsd")]
#else
    [DataContract(Name = "HierarchyDeltaArguments", Namespace = "http://tempuri.org/CYVIVEX.Service.DTO.V211.xsd")]
#endif
    public class HierarchyDeltaArguments
    {
        [DataMember(IsRequired = true, Order = 5, EmitDefaultValue = false)]
        public HierarchyStartingPointBase StartingPoint { get; set; }

        [DataMember(IsRequired = true, Order = 10, EmitDefaultValue = true)]
        public int ParentDepth { get; set; }

        [DataMember(IsRequired = true, Order = 15, EmitDefaultValue = true)]
        public int ChildrenDepth { get; set; }

        [DataMember(IsRequired = false, Order = 20, EmitDefaultValue = false)]
        public TreeItemRelationBase[] KnownRelations { get; set; }

        [DataMember(IsRequired = false, Order = 25, EmitDefaultValue = false)]
        public CyvivexContent[] KnownContents { get; set; }
    }
}
