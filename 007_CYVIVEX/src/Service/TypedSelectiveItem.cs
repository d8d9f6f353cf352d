/*
 * Selective item carrying a typed Value; equality needs equal descriptions and then equal values,
 * while the hash stays the inherited reference-based one.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service
{
    [DataContract(Name = "TypeSelectiveItemOf{0}")]
    public class TypedSelectiveItem<T> : SelectiveItem, IEquatable<TypedSelectiveItem<T>>
    {
        [DataMember]
        public T Value { get; set; }
        public override bool Equals(object obj)
        {
            return obj is TypedSelectiveItem<T> && Equals((TypedSelectiveItem<T>)obj);
        }
        public virtual bool Equals(TypedSelectiveItem<T> toCompare)
        {
            // The base check returns false for null, so toCompare is non-null below before its
            // Value is read.
            if (!base.Equals(toCompare))
            {
                return false;
            }
            if (Value != null)
            {
                if (!Value.Equals(toCompare.Value))
                {
                    return false;
                }
            }
            else if (toCompare.Value != null)
            {
                return false;
            }
            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
