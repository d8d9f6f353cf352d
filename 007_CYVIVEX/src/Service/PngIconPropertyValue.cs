/*
 * Holds icon bytes as a property value with content-based equality. PngIconData compares arrays
 * element by element, hashes by length only and clones by copying the array; PngIconPropertyValue
 * reuses the generic TypePropertyValue storage and adds a typed Equals that compares Value alone.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Service
{
    [DataContract]
    public class PngIconData : ICloneable
    {
        [DataMember]
        public byte[] Value { get; set; }

        public object Clone()
        {
            return new PngIconData()
            {
                Value = this.Value == null ? null : this.Value.ToArray()
            };
        }

        public override bool Equals(object obj)
        {
            var other = obj as PngIconData;
            if (other != null)
            {
                var b = other.Value;
                // Same reference, including both null, is true at once; exactly one null side is
                // false; otherwise SequenceEqual compares length and every byte.
                if (this.Value == b)
                {
                    return true;
                }
                else if(this.Value == null && b != null)
                {
                    return false;
                }
                else if(this.Value != null && b == null)
                {
                    return false;
                }
                return this.Value.SequenceEqual(b);
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Length-only hash keeps equal arrays on equal hashes: a null array gives 1, a
            // ten-byte array 71.
            return 1 + (this.Value == null ? 0 : 7 * this.Value.Length);
        }
    }

    [DataContract]
    public partial class PngIconPropertyValue : TypePropertyValue<PngIconData>, IEquatable<PngIconPropertyValue>
    {
        public bool Equals(PngIconPropertyValue other)
        {
            if (other == null)
            {
                return false;
            }
            if (this.Value == null)
            {
                return other.Value == null;
            }
            return this.Value.Equals(other.Value);
        }
    }
}
