using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V211
{
    /// <summary>
    /// This relation represents HierarchyRoot<see cref="TreeItemRelation"/>; it is specialised
    /// to show a special relaiton reaching outside of CYVIVEX itself; a way to show "higher order"
    /// aggregated relations, like eg. a corporate identity.
    /// These information are very best treated as environmental. As there are rarely to be a lot
    /// of changes necessary within these hierarchial upper levels, a high loading priority is not
    /// adviced.
    /// </summary>
    [DataContract]
    public class RootTreeItemRelation : TreeItemRelation
    {
        /// <summary>
        /// Parent is always null, as for InfrastructureTreeItemRelation.
        /// </summary>
        public RootTreeItemRelation(Guid? child) : base(null, child) { }

        public override bool Equals(object other)
        {
            // The subtype check keeps a Root relation unequal to an Infrastructure relation with
            // the same child.
            return base.Equals(other) && other is RootTreeItemRelation;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
