using System.Runtime.Serialization;
using CYVIVEX.Service.DTO.V260;
using CYVIVEX.Service.DTO.V211;

namespace CYVIVEX.Service.DTO.V223
{
    [DataContract]
    public class UpdateContentHierarchy : PushDTO
    {
        /// <summary>
        /// How many levels below the starting point to send.
        /// </summary>
        [DataMember]
        public virtual HierarchyStartingPointBase StartingPoint { get; set; }

        [DataMember]
        public virtual int ChildrenDepth { get; set; }

        /// <summary>
        /// 0 is no data
        /// 1 is default
        /// any other is the depth
        /// </summary>
        [DataMember]
        public virtual int ParentDepth { get; set; }
    }
}
