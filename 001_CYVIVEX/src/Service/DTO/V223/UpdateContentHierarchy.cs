using System;
using System.Runtime.Serialization;
using CYVIVEX.Service.DTO.V211;

namespace CYVIVEX.Service.DTO.V223
{
    /// <summary>
    /// hierarchy request parameter for persistent requests
    /// </summary>
    [Serializable]
    [DataContract]
    public class UpdateContentHierarchy : PushDTO
    {
        /// <summary>
        /// sets the starting point concept, whereas is the root of the hierarchy that will be looked for
        /// </summary>
        [DataMember]
        public virtual HierarchyStartingPointBase StartingPoint { get; set; }

        /// <summary>
        /// request the depth the children hierarchy subtree should contain
        /// </summary>
        /// <remarks>
        /// a single child component means the hierarchy with ChildrenDepth = 1 subcomponents at all 
        /// </remarks>
        [DataMember]
        public virtual int ChildrenDepth { get; set; }

        /// <summary>
        /// request the depth the parents hierarchy subtree should contain
        /// </summary>
        /// <remarks>
        /// a single parent component means the hierarchy with ParentDepth = 1 parent components at all 
        /// </remarks>
        [DataMember]
        public virtual int ParentDepth { get; set; }
    }
}
