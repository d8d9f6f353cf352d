/*
 * Identifies a service item by Guid and carries a deletion flag; both are fixed in the
 * constructor. Ordering, equality and hashing use only the Guid, so two instances that differ only
 * in IsDeleted are equal, hash alike and compare as 0.
 */
using System;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Library.Classes
{
    public class ServiceGuid : IServiceGuid, IComparable<IServiceGuid>
    {

		public ServiceGuid(Guid guid, bool isDeleted)
		{
			Guid = guid;
			IsDeleted = isDeleted;
		}

		public Guid Guid
		{
			get; private set;
		}

		public bool IsDeleted
		{
			get; private set;
		}

		/// <summary>
		/// A null other sorts before this instance (returns 1); otherwise the order follows
		/// Guid.CompareTo.
		/// </summary>
		public int CompareTo(IServiceGuid other)
		{
			if (other == null)
			{
				return 1;
			}

			return Guid.CompareTo(other.Guid);
		}

		public override bool Equals(object obj)
		{
			// The runtime types must match exactly, so a different IServiceGuid implementation
			// with the same Guid is not equal, even though CompareTo returns 0 for it.
			if (obj == null || this.GetType() != obj.GetType())
			{
				return false;
			}

			var other = (ServiceGuid)obj;
			return other.Guid.Equals(Guid);
		}

		public override int GetHashCode()
		{
			return Guid.GetHashCode();
		}

	}
}
