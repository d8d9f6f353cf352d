/*
 * Serializable link between a parent and a child, both nullable Guids, plus a deletion flag. The
 * private constructor sets IsDeleted to false and the public one chains to it before storing the
 * ids. Hash and equality use only Parent and Child, so a deleted and an undeleted copy of the same
 * link are equal. Derived relation types reuse this comparison and add their own type check.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service.DTO.V211
{
    [DataContract]
    public class TreeItemRelation : TreeItemRelationBase
    {
        private Guid? parent;

        private Guid?   child;

        /// <summary>
        /// Either id may be null; both are stored as given.
        /// </summary>
        public TreeItemRelation(Guid? parent, Guid? child) : this()
        {
            this.child = child;
            this.parent = parent;
        }


        private TreeItemRelation() 
        { 
            this.IsDeleted = false; 
        }

        /// <summary>
        /// Only code in the same assembly can change Parent or Child after construction.
        /// </summary>
        [DataMember]
        public Guid? Parent { get { return this.parent; } internal set { this.parent = value; } }

        [DataMember]
        public Guid? Child { get { return this.child; } internal set { this.child = value; } }

        [DataMember]
        public bool IsDeleted { get; set; }

        public override int GetHashCode()
        {
            // Example: no parent and a set child give 23 + 7 * child hash.
            int hash = 23;
            if (Parent.HasValue)  hash += 3 * Parent.Value.GetHashCode();
            if (Child.HasValue)  hash += 7 * Child.Value.GetHashCode();
            return hash;
        }

        public override bool Equals(object other)
        {
            // Instances of derived relation types also pass this check, because the type test
            // accepts subclasses.
            if (other != null && other is TreeItemRelation)
            {
                TreeItemRelation toTest = (TreeItemRelation)other;
                // Nullable<Guid>.Equals treats two nulls as equal.
                if (!toTest.Child.Equals(Child))
                {
                    return false; // ungleiche Kinder
                }
                else if (!toTest.Parent.Equals(Parent))
                {
                    return false; // ungleiche Eltern
                }
                return true; // Child und Parent gleich
            }
            return false;
        }

        public override string ToString()
        {
            // A missing id is written as "null", so a relation with only a child reads "null - "
            // followed by the child Guid.
            return (this.Parent.HasValue ? this.Parent.Value.ToString() : "null") + " - " +
                   (this.Child.HasValue ? this.Child.Value.ToString() : "null");
        }
    }
}
