using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace CYVIVEX.Service
{
    // Server flavour of the default value wrappers: the contracts are the client's (same data
    // contract names and members); the server fills them from the meta property's value strings.

    /// <summary>
    /// Default values of a primitive type (bool?, string, int?, double?, DateTime?).
    /// </summary>
    [Serializable]
    [DataContract(Name = "TypeDefaultValueOf{0}")]
    public class TypeDefaultValues<T> : DefaultValues
    {
        /// <summary>
        /// The default value.
        /// </summary>
        [DataMember]
        public T Value { get; set; }

        /// <summary>
        /// Non-mandatory default index values.
        /// </summary>
        [DataMember]
        public T[] IndexValues { get; set; }

        public override void InitValue(string values)
        {
            this.Value = Parse(values);
        }

        public override void InitIndexValues(string[] values)
        {
            this.IndexValues = values == null ? null : values.Select(Parse).ToArray();
        }

        /// <summary>
        /// Reads a stored value string; empty or unreadable text gives the default (null). Numbers
        /// and dates are read culture-independently; a decimal comma counts as a decimal point.
        /// </summary>
        private static T Parse(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return typeof(T) == typeof(string) ? (T)(object)value : default(T);
            }
            object result = null;
            if (typeof(T) == typeof(string))
            {
                result = value;
            }
            else if (typeof(T) == typeof(bool?))
            {
                bool b;
                if (bool.TryParse(value.Trim(), out b)) result = b;
            }
            else if (typeof(T) == typeof(int?))
            {
                int i;
                if (int.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) result = i;
            }
            else if (typeof(T) == typeof(double?))
            {
                double d;
                if (double.TryParse(value.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) result = d;
            }
            else if (typeof(T) == typeof(DateTime?))
            {
                DateTime dt;
                if (DateTime.TryParse(value.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)) result = dt;
            }
            return result == null ? default(T) : (T)result;
        }

        public override bool Equals(object obj)
        {
            return (obj is TypeDefaultValues<T> && Equals((TypeDefaultValues<T>)obj));
        }

        public bool Equals(TypeDefaultValues<T> toCompare)
        {
            return toCompare != null
                && CYVIVEX.Kernel.DataComparationUtil.Equals(this.Value, toCompare.Value)
                && CYVIVEX.Kernel.DataComparationUtil.CompareList(this.IndexValues, toCompare.IndexValues);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Default values of a Guid property.
    /// </summary>
    [Serializable]
    [DataContract]
    public class GuidDefaultValues : DefaultValues
    {
        [DataMember]
        public Guid? Value { get; set; }

        [DataMember]
        public Guid?[] IndexValues { get; set; }

        public override void InitValue(string values)
        {
            this.Value = Parse(values);
        }

        public override void InitIndexValues(string[] values)
        {
            this.IndexValues = values == null ? null : values.Select(Parse).ToArray();
        }

        // Empty or unreadable text gives null.
        private static Guid? Parse(string value)
        {
            Guid g;
            return (value != null && Guid.TryParse(value.Trim(), out g)) ? g : null;
        }

        public override bool Equals(object obj)
        {
            return (obj is GuidDefaultValues && Equals((GuidDefaultValues)obj));
        }

        public bool Equals(GuidDefaultValues toCompare)
        {
            return toCompare != null
                && this.Value.Equals(toCompare.Value)
                && CYVIVEX.Kernel.DataComparationUtil.CompareList(this.IndexValues, toCompare.IndexValues);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Default values of a geo (point) property; value strings are "lat; lon[; alt]".
    /// </summary>
    [Serializable]
    [DataContract]
    public class GeoDefaultValues : DefaultValues
    {
        [DataMember]
        public GeoData Value { get; set; }

        [DataMember]
        public GeoData[] IndexValues { get; set; }

        public override void InitValue(string values)
        {
            this.Value = Parse(values);
        }

        public override void InitIndexValues(string[] values)
        {
            this.IndexValues = values == null ? null : values.Select(Parse).ToArray();
        }

        // Empty or unreadable text gives null.
        private static GeoData Parse(string value)
        {
            GeoData geo;
            return (!string.IsNullOrEmpty(value) && GeoData.TryParse(value, out geo)) ? geo : null;
        }

        public override bool Equals(object obj)
        {
            return (obj is GeoDefaultValues && Equals((GeoDefaultValues)obj));
        }

        public bool Equals(GeoDefaultValues toCompare)
        {
            return toCompare != null
                && CYVIVEX.Kernel.DataComparationUtil.Equals(this.Value, toCompare.Value)
                && CYVIVEX.Kernel.DataComparationUtil.CompareList(this.IndexValues, toCompare.IndexValues);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
