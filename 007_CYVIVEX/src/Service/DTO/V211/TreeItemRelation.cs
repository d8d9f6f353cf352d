/*
 * Parent-child link between two optional UIDs, with a deletion flag. Equality and hashing use only
 * the two UIDs.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service.DTO.V211
{
    /// <summary>
    /// Representing a Parent-Child relation. Actual behaviour depends on the specialized class
    /// of type TreeItemRelation, like InfrastructureTreeItemRelation or RootTreeItemRelation
    /// can be used also.
    /// </summary>
    [DataContract]
    public class TreeItemRelation : TreeItemRelationBase
    {
        [DataMember]
        public Guid? Parent
        {
            get { return parent; }
            // Internal setters keep the link fixed for code outside the assembly while the
            // serializer can still fill it.
            internal set { parent = value; }
        }
        [DataMember]
        public Guid? Child
        {
            get { return child; }
            internal set { child = value; }
        }
        [DataMember]
        public bool IsDeleted { get; set; }

        private Guid? parent;
        private Guid? child;

        /// <summary>
        /// Runs the private constructor first, so IsDeleted starts false. The Root and
        /// Infrastructure subclasses pass a null parent.
        /// </summary>
        public TreeItemRelation(Guid? parent, Guid? child) : this()
        {
            this.child = child;
            this.parent = parent;
        }

        private TreeItemRelation()
        {
            IsDeleted = false;
        }

        public override bool Equals(object other)
        {
            if (other != null && other is TreeItemRelation)
            {
                TreeItemRelation otherRelation = (TreeItemRelation)other;
                // DataComparationUtil.Equals treats two nulls as equal, so relations with null
                // parents compare by child alone. IsDeleted is not compared.
                if (!DataComparationUtil.Equals(Child, otherRelation.Child)) return false;
                if (!DataComparationUtil.Equals(Parent, otherRelation.Parent)) return false;
                return true;
            }
            else
                return false;
        }

        public override int GetHashCode()
        {
            // A null Guid? hashes to 0, so a null parent leaves just the child's hash. unchecked
            // lets the multiplication wrap instead of throwing.
            unchecked { return (Parent.GetHashCode() * 397) ^ Child.GetHashCode(); }
        }
    }
}
