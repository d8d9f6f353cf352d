/*
 * Serializable annotation holding raw byte content. Both Equals overloads defer to the virtual
 * CheckEquality, which returns false here, so subclasses decide equality.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Contract.Annotation
{
	[KnownType(typeof(InkingLayer))]
	public class Annotation : IEquatable<Annotation>
	{
		public byte[] Content { get; set;}

		public override bool Equals (object obj)
		{
			return CheckEquality(obj as Annotation);
		}
			
		public virtual bool Equals (Annotation other)
		{
			return CheckEquality (other);
		}

		public virtual bool CheckEquality (Annotation other)
		{
			return false;
		}
	}
}
