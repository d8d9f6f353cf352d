/*
 * Parent-child relation whose parent is always null after construction, so only the child
 * identifies it. Equality needs the shared parent and child check and also that the other object
 * is of this type.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V211
{
    [DataContract]
    public class InfrastructureTreeItemRelation : TreeItemRelation
    {
        public InfrastructureTreeItemRelation(Guid? child) : base(null, child) { }

        public override int  GetHashCode()
        {
            int hash = 31;
            // With the constructor's null parent, the hash comes out as 31 + 7 * child hash.
            if (Parent.HasValue)  hash += 5 * Parent.Value.GetHashCode();
            if (Child.HasValue) hash += 7 * Child.Value.GetHashCode();
            return hash;
        }

        public override bool Equals(object other)
        {
            if (base.Equals(other) == false) return false;
            // From this side, a plain TreeItemRelation with the same child and parent is still not
            // equal.
            return other is CYVIVEX.Service.DTO.V211.InfrastructureTreeItemRelation;
        }
    }
}
