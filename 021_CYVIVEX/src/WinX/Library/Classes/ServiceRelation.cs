/*
 * Immutable typed parent-child relation with a deleted flag. Equality and hashing both cover all
 * four fields, so it can serve as a key in hash-based collections.
 */
using System;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    public class ServiceRelation : IServiceRelation, IEquatable<ServiceRelation>
    {
        public ServiceRelation(ServiceRelationType type, Guid? parent, Guid? child, bool isDeleted)
        {
            Type = type;
            Parent = parent;
            Child = child;
            IsDeleted = isDeleted;
        }

        #region IServiceRelation Members

        public ServiceRelationType Type { get; private set; }

        public Guid? Parent { get; private set; }

        public Guid? Child { get; private set; }

        public bool IsDeleted { get; private set; }

        #endregion

        public override int GetHashCode()
        {
            // A missing Parent or Child hashes to 0, and false hashes to 0 and true to 1. Example:
            // type hash t, deleted, no parent and child hash c gives t + 7 + 71*c.
            return Type.GetHashCode() + 7*IsDeleted.GetHashCode() + 31*Parent.GetHashCode() + 71*Child.GetHashCode();
        }

        public override bool Equals(object other)
        {
            // Uses is, so an instance of a derived class can compare equal.
            if (other is ServiceRelation)
            {
                return Equals((ServiceRelation) other);
            }

            return false;
        }

        public bool Equals(ServiceRelation other)
        {
            // Equality is decided by comparing all four fields.
            if (other != null) return Type == other.Type && IsDeleted == other.IsDeleted && Parent == other.Parent && Child == other.Child;

            return false;
        }
    }
}
