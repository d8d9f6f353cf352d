/*
 * Parent-child relation created with a null parent, identified by its child. It is equal only to
 * relations of this type that have the same parent and child.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V211
{
    [DataContract]
    public class RootTreeItemRelation : TreeItemRelation
    {
        public RootTreeItemRelation(Guid? child) : base(null, child) { }

        public override int  GetHashCode()
        {
            int hash = 29;
            // The parent term applies only if the internal Parent setter has given it a value;
            // otherwise the hash is 29 + 13 * child hash.
            if (Parent.HasValue) hash += 11 * Parent.Value.GetHashCode();
            if (Child.HasValue)  hash += 13 * Child.Value.GetHashCode();
            return hash;
        }

        public override bool Equals(object other)
        {
            if ( base.Equals(other) == false ) return false;
            // A matching relation of another TreeItemRelation subtype fails this type check.
            return other is CYVIVEX.Service.DTO.V211.RootTreeItemRelation;
        }
    }
}
