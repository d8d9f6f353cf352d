/*
 * Wraps a GeoData as a property value whose equality and hash depend only on Value, ignoring
 * MetaPropertyID and the other inherited fields. Two wrappers with null Value are equal; otherwise
 * GeoData's exact Lat, Lon and Alt comparison decides, and a null Value hashes to 0.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service
{
    [DataContract]
    public partial class GeoPropertyValue : PropertyValue, IEquatable<GeoPropertyValue>
    {
        public GeoPropertyValue() { }

        [DataMember]
        public GeoData Value { get; set; }

        public override object GetValue()
        {
            return Value;
        }
        public override bool Equals(object obj)
        {
            return obj is GeoPropertyValue && Equals((GeoPropertyValue)obj);
        }
        public bool Equals(GeoPropertyValue toCompare)
        {
            if (toCompare != null)
            {
                if (Value != null)
                {
                    return Value.Equals(toCompare.Value);
                }
                return toCompare.Value == null;
            }
            return false;
        }
        /// <summary>
        /// Hash taken from Value, matching Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return Value != null ? Value.GetHashCode() : 0;
        }
    }
}
