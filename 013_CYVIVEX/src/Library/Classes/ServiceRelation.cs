/*
 * Immutable typed link between an optional parent Guid and an optional child Guid, with a deletion
 * flag. Equals and GetHashCode both cover all four fields, so equal relations hash alike and
 * collapse to one entry in hash-based sets and dictionaries.
 */
using System;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Library.Classes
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

		public ServiceRelationType Type
		{
			get;
			private set;
		}

		public Guid? Parent
		{
			get;
			private set;
		}

		public Guid? Child
		{
			get;
			private set;
		}

		public bool IsDeleted
		{
			get;
			private set;
		}

		public override int GetHashCode()
		{
			// Weighted sum of the field hashes; a null Parent or Child adds 0, since
			// Nullable<Guid>.GetHashCode returns 0 when there is no value.
			return Type.GetHashCode() + 7 * IsDeleted.GetHashCode() + 31 * Parent.GetHashCode() + 71 * Child.GetHashCode();
		}

		public override bool Equals(object other)
		{
			// Null or an object of any other type gives false without throwing.
			return (other is ServiceRelation) && Equals((ServiceRelation)other);
		}

		public bool Equals(ServiceRelation other)
		{
			// Nullable == treats two nulls as equal, so two relations that both lack a parent, or
			// both lack a child, can still match.
			if (other != null)
			{
				// Equality is decided by comparing all four fields.
				return object.Equals(Type, other.Type) && IsDeleted == other.IsDeleted && Parent == other.Parent && Child == other.Child;
			}
			return false;
		}
	}
}
