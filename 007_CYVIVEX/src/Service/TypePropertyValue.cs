/*
 * Generic property value holding a typed Value plus an optional array of typed index values.
 * GetValue and GetIndexValues expose them as objects to PropertyValue code; equality compares
 * Value with T's own Equals and the arrays through DataComparationUtil.CompareList, ignoring
 * MetaPropertyID and other inherited fields. The contract name puts the type argument's contract
 * name in place of {0}.
 */
using System;
using System.Runtime.Serialization;

using CYVIVEX.Kernel;

namespace CYVIVEX.Service
{
    [DataContract(Name = "TypePropertyValueOf{0}")]
    public partial class TypePropertyValue<T> : PropertyValue, IEquatable<TypePropertyValue<T>>
    {
        public TypePropertyValue() { }

        public override int GetHashCode()
        {
            // Hash uses Value only, so values equal under Equals share a hash; a null Value gives
            // 0.
            return Value != null ? Value.GetHashCode() : 0;
        }

        [DataMember]
        public T Value { get; set; }

        [DataMember]
        public T[] IndexValues { get; set; }

        public override object GetValue()
        {
            return Value;
        }
        public override object[] GetIndexValues()
        {
            object[] values = null;
            // A null array yields null, not an empty array; entries are boxed in order.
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
            return obj is TypePropertyValue<T> && Equals((TypePropertyValue<T>)obj);
        }

        public bool Equals(TypePropertyValue<T> toCompare)
        {
            if (toCompare != null)
            {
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
