using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CYVIVEX.Service
{
	#region DefaultValues
	/// <summary>
	/// Abstract class for wrapping default values. The public properties are used for serialization only.
	/// </summary>
	[XmlInclude(typeof(GeoDefaultValues))]
	[XmlInclude(typeof(TypeDefaultValues<int?>))]
	[XmlInclude(typeof(TypeDefaultValues<string>))]
	[XmlInclude(typeof(TypeDefaultValues<bool?>))]
	[XmlInclude(typeof(TypeDefaultValues<DateTime?>))]
	[XmlInclude(typeof(TypeDefaultValues<double?>))]
	[XmlInclude(typeof(GuidDefaultValues))]
	[XmlInclude(typeof(TypeDefaultValues<PngIconData>))]
	[KnownType(typeof(GeoDefaultValues))]
	[KnownType(typeof(TypeDefaultValues<int?>))]
	[KnownType(typeof(TypeDefaultValues<string>))]
	[KnownType(typeof(TypeDefaultValues<bool?>))]
	[KnownType(typeof(TypeDefaultValues<DateTime?>))]
	[KnownType(typeof(TypeDefaultValues<double?>))]
	[KnownType(typeof(GuidDefaultValues))]
	[KnownType(typeof(TypeDefaultValues<PngIconData>))]
	[DataContract]
	public abstract class DefaultValues
	{
		/// <summary>
		/// Gets all default values in a list (default value, index values).
		/// </summary>
		/// <returns></returns>
		public abstract List<object> GetAllValues();

		/// <summary>
		/// Sets all default values in a list (default value, index values).
		/// </summary>
		/// <param name="values"></param>
		public abstract void SetAllValues(List<object> values);
	}

	#region Geo
	/// <summary>
	/// Wrapper class for GEO default values. 
	/// </summary>
	[DataContract]
	public class GeoDefaultValues : DefaultValues
	{
		/// <summary>
		/// The default value.
		/// </summary>
		[DataMember]
		public GeoData Value { get; set; }

		/// <summary>
		/// Non-mandatory default index values.
		/// </summary>
		[DataMember]
		public GeoData[] IndexValues { get; set; }

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			// Another DefaultValues subclass never equals this one. Only a GeoDefaultValues goes
			// on to the member-by-member comparison.
			return (obj is GeoDefaultValues && Equals((GeoDefaultValues)obj));
		}

		/// <summary>
		/// Determines whether the specified DataMembers is equal to the current DataMembers
		/// </summary>
		/// <param name="toCompare"></param>
		/// <returns></returns>
		public bool Equals(GeoDefaultValues toCompare)
		{
			// A null argument is never equal. Past this point, both sides are compared field by
			// field.
			if (toCompare != null)
			{
				// Value is compared with null on both sides in mind: two null Values count as
				// equal, and one null against a set value does not.
				if (this.Value != null)
				{
					if (!this.Value.Equals(toCompare.Value))
						return false;
				}
				else if (toCompare.Value != null)
					return false;

				// Once the Values match, the result rests only on the index values, which
				// CompareList compares.
				return CYVIVEX.Kernel.DataComparationUtil.CompareList(this.IndexValues, toCompare.IndexValues);
			}
			else
				return false;
		}

		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Gets all default values in a list (default value, index values).
		/// </summary>
		/// <returns></returns>
		public override List<object> GetAllValues()
		{
			// The list order is fixed: the default value comes first, then each index value.
			// SetAllValues reads the list back in that same order.
			List<object> ret = new List<object>();
			// If Value is null, the result is empty even when IndexValues holds entries. The index
			// values are only reported alongside a default value.
			if (this.Value != null)
			{
				ret.Add(Value);
				if (this.IndexValues != null)
					foreach (var value in this.IndexValues)
						ret.Add(value);
			}

			return ret;
		}

		/// <summary>
		/// Sets all default values in a list (default value, index values).
		/// </summary>
		/// <param name="values"></param>
		public override void SetAllValues(List<object> values)
		{
			// A null or empty list leaves both properties as they were. Nothing is reset.
			if (values != null && values.Count > 0)
			{
				// The first element becomes Value. An element of any other type makes the cast
				// throw InvalidCastException.
				this.Value = ((GeoData)values[0]);
				// For example, [a, b, c] gives Value a and IndexValues [b, c]. A single-element
				// list sets IndexValues to null rather than to an empty array. A wrongly typed
				// element throws while ToArray runs.
				this.IndexValues = values.Count == 1 ? null : (new List<object>(values.GetRange(1, values.Count - 1))).Cast<GeoData>().ToArray();
			}
		}
	}
	#endregion

	#region Guid
	/// <summary>
	/// Wrapper class for Guid default values. 
	/// </summary>
	[DataContract]
	public class GuidDefaultValues : DefaultValues
	{
		/// <summary>
		/// The default value.
		/// </summary>
		[DataMember]
		public Guid? Value { get; set; }

		/// <summary>
		/// Non-mandatory default index values.
		/// </summary>
		[DataMember]
		public Guid?[] IndexValues { get; set; }

		/// <summary>
		/// Gets all default values in a list (default value, index values).
		/// </summary>
		/// <returns></returns>
		public override List<object> GetAllValues()
		{
			// Same layout as the other wrappers: the default value first, then the index values.
			List<object> ret = new List<object>();
			// With no Value, the list stays empty even if IndexValues is set.
			if (this.Value != null)
			{
				ret.Add(Value);
				if (this.IndexValues != null)
					foreach (var value in this.IndexValues)
						ret.Add(value);
			}

			return ret;
		}

		/// <summary>
		/// Sets all default values in a list (default value, index values).
		/// </summary>
		/// <param name="values"></param>
		public override void SetAllValues(List<object> values)
		{
			if (values != null && values.Count > 0)
			{
				// A null first element unboxes to a Guid? with no value. Any boxed type other than
				// Guid makes the cast throw.
				this.Value = ((Guid?)values[0]);
				// For example, [g1, g2] gives Value g1 and IndexValues [g2]. A single element
				// leaves IndexValues null.
				this.IndexValues = values.Count == 1 ? null : (new List<object>(values.GetRange(1, values.Count - 1))).Cast<Guid?>().ToArray();
			}
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			// Only a GuidDefaultValues can be equal. Other subclasses are rejected before any
			// member is compared.
			return (obj is GuidDefaultValues && Equals((GuidDefaultValues)obj));
		}

		/// <summary>
		/// Determines whether the specified DataMembers is equal to the current DataMembers
		/// </summary>
		/// <param name="toCompare"></param>
		/// <returns></returns>
		public bool Equals(GuidDefaultValues toCompare)
		{
			if (toCompare != null)
			{
				if (this.Value != null)
				{
					// Nullable Equals compares the wrapped Guid, so the same Guid in two instances
					// matches.
					if (!this.Value.Equals(toCompare.Value))
						return false;
				}
				else if (toCompare.Value != null)
					return false;

				return CYVIVEX.Kernel.DataComparationUtil.CompareList(this.IndexValues, toCompare.IndexValues);
			}
			else
				return false;
		}

		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
	#endregion


	#region TypeDefaultValues
	/// <summary>
	/// The {0} placeholder is filled from T's contract name. Each closed generic type listed in the
	/// KnownType attributes therefore gets its own contract name on the wire.
	/// </summary>
	[DataContract(Name = "TypeDefaultValueOf{0}")]
	public class TypeDefaultValues<T> : DefaultValues
	{
		#region overrides

		protected const char TEMP_DECIMAL_SEPARATOR = '♥';
		protected const char INVARIANT_DECIMAL_SEPARATOR = '.';
		protected const char GERMAN_DECIMAL_SEPARATOR = ',';


		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion overrides

		#region Properties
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
		#endregion Properties

		/// <summary>
		/// Gets all default values in a list (default value, index values).
		/// </summary>
		/// <returns></returns>
		public override List<object> GetAllValues()
		{
			List<object> ret = new List<object>();
			// Value null means nothing is reported, index values included. For value types wrapped
			// in Nullable this is the "no value" case.
			if (this.Value != null)
			{
				ret.Add(Value);
				if (this.IndexValues != null)
					foreach (var value in this.IndexValues)
						ret.Add(value);
			}

			return ret;
		}

		/// <summary>
		/// Sets all default values in a list (default value, index values).
		/// </summary>
		/// <param name="values"></param>
		public override void SetAllValues(List<object> values)
		{
			if (values != null && values.Count > 0)
			{
				// Works for the reference and nullable types T is used with here: a null element
				// becomes the default null. A mismatched element type throws InvalidCastException.
				this.Value = ((T)values[0]);
				// Elements after the first become IndexValues in their original order. A
				// one-element list sets IndexValues to null.
				this.IndexValues = values.Count == 1 ? null : (new List<object>(values.GetRange(1, values.Count - 1))).Cast<T>().ToArray();
			}
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			// The exact closed type must match, so TypeDefaultValues<int?> never equals
			// TypeDefaultValues<double?>.
			return (obj is TypeDefaultValues<T> && Equals((TypeDefaultValues<T>)obj));
		}

		/// <summary>
		/// Determines whether the specified DataMembers is equal to the current DataMembers
		/// </summary>
		/// <param name="toCompare"></param>
		/// <returns></returns>
		public bool Equals(TypeDefaultValues<T> toCompare)
		{
			if (toCompare != null)
			{
				if (this.Value != null)
				{
					// Equality of Value rests on T's own Equals, for example string content
					// equality or the boxed value for nullable types.
					if (!this.Value.Equals(toCompare.Value))
						return false;
				}
				else if (toCompare.Value != null)
					return false;

				return CYVIVEX.Kernel.DataComparationUtil.CompareList(this.IndexValues, toCompare.IndexValues);
			}
			else
				return false;
		}
	}
	#endregion
	#endregion DefaultValues
}
