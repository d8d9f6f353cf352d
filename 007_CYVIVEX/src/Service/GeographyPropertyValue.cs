/*
 * Wraps a Geography as a property value and delegates equality and hashing to that Value, leaving
 * out MetaPropertyID and the other inherited fields.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using CYVIVEX.Service.DTO.V252;

namespace CYVIVEX.Service
{
    [DataContract]
    public partial class GeographyPropertyValue : PropertyValue, IEquatable<GeographyPropertyValue>
    {
        [DataMember]
        public Geography Value { get; set; }

        public override object GetValue()
        {
            return Value;
        }

        /// <summary>
        /// Check for equality
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is GeographyPropertyValue && Equals((GeographyPropertyValue)obj);
        }

        /// <summary>
        /// Check for equality
        /// </summary>
        public bool Equals(GeographyPropertyValue other)
        {
            if (other != null)
            {
                // Null Value on both sides counts as equal and hashes to 0 on both; a non-null
                // Value decides through its own Equals and GetHashCode, so the wrapper follows
                // whatever the Geography type defines.
                if( Value != null)
                {
                    return Value.Equals(other.Value);
                }
                return other.Value == null;
            }
            return false;
        }

        /// <summary>
        /// Get the hash code (delegated from the value)
        /// </summary>
        public override int GetHashCode()
        {
            if (Value != null)
            {
                return Value.GetHashCode();
            }
            return 0;
        }
    }
}
