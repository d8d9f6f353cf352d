using System;
using System.Runtime.Serialization;
using System.Linq;
using CYVIVEX.Service;

namespace CYVIVEX.Service.DTO.V211
{
    /// <summary>
    /// Provide all needed starting information for a bidirectional hierarchy query.
    /// </summary>
    [DataContract(Name = "HierarchyDeltaArguments", Namespace = "http://tempuri.org/CYVIVEX.Service.DTO.V211.xsd")]
    public class HierarchyDeltaArguments
    {
        /// <summary>
        /// The starting point of a selection within the hierarchy, the node from which up/downwards
        /// hierarchy elements should be loaded.
        /// Please use something like new HierarchyStartingPoint(metaUID) to specify this element. <br />
        /// Null values are not allowed! <br />
        /// Use new HierarchyRoot() to request information about the upper aggregation level, or
        /// new HierarchyInfrastructure() to load infrastructure environmental content.
        /// Using these constructs will not return own content besides for visible child content.
        /// </summary>
        /// <value>Element HierarchyStartingPointBase</value>
        [DataMember(Order = 5)]
        public HierarchyStartingPointBase StartingPoint
        {
            // Serialized polymorphically, so the runtime type must be listed as a KnownType on
            // HierarchyStartingPointBase or serialization fails.
            get; set;
        }

        /// <summary>
        /// The amount of parent levels provided beginning with the starting point.
        /// </summary>
        [DataMember(Order = 10)]
        public int ParentDepth
        {
            get; set;
        }

        /// <summary>
        /// The amount of child levels to be loaded, starting with the parents 
        /// defined within the starting point. A value of -1 means bidirectional loading
        /// of all children - so for example if a folder is specified as the starting
        /// point a full recursive loading of all folder content is to be performed.
        /// </summary>
        /// <value>The amount of children levels required.</value>
        [DataMember(Order = 15)]
        public int ChildrenDepth
        {
            // This is plain storage. The -1 rule and the other documented limits are not checked
            // here, so any int is accepted, including other negatives.
            get; set;
        }

        /// <summary>
        /// Optimization information, all specified pairs will not be added.
        /// </summary>
        [DataMember(Order = 20)]
        public TreeItemRelationBase[] KnownRelations
        {
            get; set;
        }

        /// <summary>
        /// Optimization information, all contents with same UID and same Version will not be added.
        /// </summary>
        [DataMember(Order = 25)]
        public CyvivexContent[] KnownContents
        {
            get; set;
        }
    }
}
