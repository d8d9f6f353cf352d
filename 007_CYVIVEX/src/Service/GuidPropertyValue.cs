/*
 * Holds an optional Guid, optional index Guids and a filter id as a property value. GetValue and
 * GetIndexValues box these into objects for code that works against PropertyValue. Equality covers
 * Value and IndexValues but not FilterQuery or the inherited fields; the hash uses only Value, so
 * values equal under Equals share a hash.
 */
using System;
using System.Runtime.Serialization;

using CYVIVEX.Kernel;
using CYVIVEX.Service.DTO.V260;
using CYVIVEX.Service.DTO.V262;

namespace CYVIVEX.Service
{
    [DataContract]
    public partial class GuidPropertyValue : PropertyValue, IEquatable<GuidPropertyValue>
    {
        public GuidPropertyValue() { }

        public override int GetHashCode()
        {
            // Nullable's GetHashCode gives 0 when no Guid is set.
            return Value.GetHashCode();
        }

        [DataMember]
        public Guid? Value { get; set; }

        [DataMember]
        public Guid?[] IndexValues { get; set; }

        [DataMember]
        public Guid? FilterQuery { get; set; }

        public override object GetValue()
        {
            if (!Value.HasValue)
            {
                return null;
            }
            return Value.Value;
        }

        public override object[] GetIndexValues()
        {
            object[] values = null;
            // A null array stays null rather than becoming empty; entries are copied in order, and
            // a null Guid entry becomes a null object.
            if (IndexValues != null)
            {
                values = new object[IndexValues.Length];
                for (int i = 0; i < IndexValues.Length; i++)
                {
                    values[i] = IndexValues[i];
                }
            }
            return values;
        }

        public override bool Equals(object obj)
        {
            return obj is GuidPropertyValue && Equals((GuidPropertyValue)obj);
        }

        public bool Equals(GuidPropertyValue toCompare)
        {
            if (toCompare != null)
            {
                if (Value.HasValue)
                {
                    if (!Value.Equals(toCompare.Value))
                    {
                        return false;
                    }
                }
                else if (toCompare.Value.HasValue)
                {
                    return false;
                }
                if (!DataComparationUtil.CompareList(IndexValues, toCompare.IndexValues))
                {
                    return false;
                }
                return true;
            }
            return false;
        }
    }
}
