using System;

namespace CYVIVEX.Library.Interfaces
{
    /// <summary>
    /// The numeric values are fixed so stored or transmitted relation types stay stable: Root 0,
    /// Infrastructure 1, Hierarchy 2.
    /// </summary>
    public enum ServiceRelationType
    {
        Root = 0,
        Infrastructure = 1,
        Hierarchy = 2,

        // Names the data provider (009), the service proxies (010) and the sync manager (016)
        // use for the same relations.
        ROOTRELATION = Root,
        INFRASTRUCTURERELATION = Infrastructure,
        CONTENTRELATION = Hierarchy,
        ChildToParent = Hierarchy,
        Any = Hierarchy
    }

    /// <summary>
    /// Interface for a parent-child relation that occurs within an IServiceContentLevelDelta object.
    /// Given an UID item as root, infrastructure or additional hierarchy element can be set to deleted,
    /// giving the sync handler environment a chance to update locally stored relations and data.
    /// </summary>
    public interface IServiceRelation
    {
        /// <summary>
        /// The relation type. Could either be Root (for root object UIDs), Infrastructure (for infrastructure UIDs)
        /// or Hierarchy (for various types of hierarchy-building branch UIDs) 
        /// </summary>
        ServiceRelationType Type { get; }

        /// <summary>
        /// The parent UID in the new or deleted relation
        /// </summary>
        Guid? Parent { get; }
        
        /// <summary>
        /// The child UID in the new or deleted relation
        /// </summary>
        Guid? Child { get; }

        /// <summary>
        /// True if this relation has been deleted
        /// </summary>
        bool IsDeleted { get; }
    }
}
