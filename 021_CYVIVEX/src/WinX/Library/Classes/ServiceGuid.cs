/*
 * Immutable UID wrapper with a deleted flag. Equality, hashing and ordering look at the Guid
 * alone, so two instances that differ only in IsDeleted are equal and sort together.
 */
using System;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    public class ServiceGuid : IServiceGuid, IComparable<IServiceGuid>
    {
        public ServiceGuid(Guid guid, bool isDeleted)
        {
            Guid = guid;
            IsDeleted = isDeleted;
        }

        /// <summary>
        /// A UID that is not deleted, as the data provider (020) builds them for its relation lists.
        /// </summary>
        public ServiceGuid(Guid guid)
            : this(guid, false)
        {
        }

        public Guid Guid { get; private set; }
        public bool IsDeleted { get; private set; }

        /// <summary>
        /// A null other sorts before this instance; otherwise the order follows Guid.CompareTo.
        /// </summary>
        public int CompareTo(IServiceGuid other)
        {
            if (other == null)
                return 1;
            return Guid.CompareTo(other.Guid);
        }

        public override bool Equals(object obj)
        {
            // Requires the exact same runtime type, so another IServiceGuid implementation with
            // the same Guid is not equal.
            if (obj == null || GetType() != obj.GetType())
                return false;

            var other = (ServiceGuid) obj;
            return other.Guid.Equals(Guid);
        }

        public override int GetHashCode()
        {
            return Guid.GetHashCode();
        }
    }
}
