/*
 * Pairs a key name with a typed value and gives it value equality over both name and value. The
 * explicit IExternalPrimaryKey.Value exposes the same value as object for callers that do not know
 * the type parameter.
 */
using System;
using CYVIVEX.Utility;

namespace CYVIVEX.Interface
{
    public class ExternalPrimaryKey<T> : IExternalPrimaryKey, IEquatable<ExternalPrimaryKey<T>>
    {
        #region GetterSetter

        public T Value { get; set; }

        public string Name { get; set; }

        #endregion

        #region Construction

        public ExternalPrimaryKey(string name, T value)
        {
            this.Name = name;
            this.Value = value;
        }

        #endregion

        object IExternalPrimaryKey.Value
        {
            get { return this.Value; }
        }

        #region IEquatable<ExternalPrimaryKey<T>> members

        public override bool Equals(object obj)
        {
            return (obj is ExternalPrimaryKey<T> && Equals((ExternalPrimaryKey<T>)obj));
        }

        /// <summary>
        /// Equal only when the other key has a non-empty name equal to this name and an equal
        /// value, with two null values counting as equal; a key with a null or empty name compares
        /// unequal even to itself.
        /// </summary>
        public bool Equals(ExternalPrimaryKey<T> obj)
        {
            if (obj != null
                && !string.IsNullOrEmpty(obj.Name)
                && obj.Name.Equals(Name))
            {
                if (obj.Value == null)
                {
                    return Value == null;
                }

                return obj.Value.Equals(Value);
            }

            return false;
        }

        #endregion

        /// <summary>
        /// A null or empty name and a null value each contribute 0 to the array passed to the
        /// combining utility.
        /// </summary>
        public override int GetHashCode()
        {
            int[] hashCodes = new int[2];

            if (!string.IsNullOrEmpty(Name))
            {
                hashCodes[0] = Name.GetHashCode();
            }

            if (Value != null)
            {
                hashCodes[1] = Value.GetHashCode();
            }

            return ValueCompareUtility.GetHashCode(hashCodes);
        }
    }
}
