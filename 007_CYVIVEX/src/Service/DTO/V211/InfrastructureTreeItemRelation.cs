using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V211
{
    /// <summary>
    /// This relation represents InfrastructureTreeItemRelation<see cref="TreeItemRelation"/>; it is specialised 
    /// to identify environmental relations. This is a way to retrieve environmental features of the
    /// hierarchy, to allow for example to get a Map, a Logo, Title, or similar features displayed.
    /// Normally a client will get all Environmental Information with its first request and not refresh
    /// this information as often as the "real" hierarchy tree.
    /// Environmental Information may be refreshed in the background with low priority once a day, or
    /// whenever a manual synch for all data is triggered.
    /// </summary>
    [DataContract]
    public class InfrastructureTreeItemRelation : TreeItemRelation
    {
        /// <summary>
        /// Parent is always null; the child alone identifies the relation.
        /// </summary>
        public InfrastructureTreeItemRelation(Guid? child) : base(null, child) { }
        public override bool Equals(object other)
        {
            // This also requires the other object to be of this subtype, so an Infrastructure and
            // a Root relation with the same child are unequal.
            return base.Equals(other) && other is InfrastructureTreeItemRelation;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
