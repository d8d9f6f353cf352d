/*
 * Turns a property's value or values into display text. The instance GetDisplayValue picks which
 * values to show from the property's ValueDefinition and hands them to the static list overload.
 * That overload joins sets with a localized "or" and formats ranges through GetFormattedRange.
 * Each single value goes through the static single-value overload, which tries, in order, a
 * selective-list label, a file name, an icon placeholder or length, a format string, or a local
 * content lookup for Guids, and finally falls back to Convert.ToString. The localized templates
 * are read once from Kernel.PlatformUtils, with built-in fallbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Kernel;
using CYVIVEX.Service;

namespace CYVIVEX.Library.Classes
{
	public class WinXProperty<T> : Property<T>
    {

		public WinXProperty()
			: base()
		{
		}

		public WinXProperty(IMetaProperty mp)
			: base(mp)
		{
		}

		public override string GetDisplayValue(string displayValue)
		{
			// A null ValueDefinition is treated as Simple. For Set, Range and RangeOpen all
			// IndexValues are passed on. Any other definition, including RangeGE/GT/LE/LT, gets a
			// one-element list holding Value, which the static overload reads as values[0].
			var valueDef = ValueDefinition ?? CYVIVEX.Abstract.Content.ValueDefinition.Simple;
			var indexValues = (valueDef == CYVIVEX.Abstract.Content.ValueDefinition.Set || 
							   valueDef == CYVIVEX.Abstract.Content.ValueDefinition.Range || 
							   valueDef == CYVIVEX.Abstract.Content.ValueDefinition.RangeOpen )
							   ? IndexValues : new List<T> { Value };

			return GetDisplayValue(MetaProperty, displayValue, indexValues, valueDef);
		}

		/// <summary>
		/// Static fields of a generic class are initialized once per closed type T. If
		/// Kernel.PlatformUtils is null at that moment, or a lookup returns null, the literal
		/// fallback stays for the life of that type. The templates take {0}, and also {1} in the
		/// between forms, from GetFormattedRange.
		/// </summary>
		private static readonly string LogicOr = Kernel.Kernel.PlatformUtils?.GetResourceString("LogicOr") ?? " or ";
		private static readonly string InclusiveGreater = Kernel.Kernel.PlatformUtils?.GetResourceString("ValueInclusiveGreater") ?? "⩾ {0}";
		private static readonly string InclusiveLess = Kernel.Kernel.PlatformUtils?.GetResourceString("ValueInclusiveLess") ?? "⩽ {0}";
		private static readonly string InclusiveBetween = Kernel.Kernel.PlatformUtils?.GetResourceString("ValueInclusiveBetween") ?? "{0} ⩽ ... ⩽ {1}";
		private static readonly string ExclusiveGreater = Kernel.Kernel.PlatformUtils?.GetResourceString("ValueExclusiveGreater") ?? "> {0}";
		private static readonly string ExclusiveLess = Kernel.Kernel.PlatformUtils?.GetResourceString("ValueExclusiveLess") ?? "< {0}";
		private static readonly string ExclusiveBetween = Kernel.Kernel.PlatformUtils?.GetResourceString("ValueExclusiveBetween") ?? "{0} < ... < {1}";

		public static string GetDisplayValue(IMetaProperty mp, string displayValue, IList<T> values, CYVIVEX.Abstract.Content.ValueDefinition valueDef = CYVIVEX.Abstract.Content.ValueDefinition.Simple)
		{
			// A null meta property or no values gives null; every case below can then read
			// values[0] without a bounds check.
			if (mp == null || values == null || values.Count == 0)
			{
				return null;
			}

			switch (valueDef)
			{
				case CYVIVEX.Abstract.Content.ValueDefinition.Set:
					// Each value is rendered on its own and the results are joined; values 1 and 3
					// give "1 or 3" with the fallback text.
					return String.Join(LogicOr, from v in values select GetDisplayValue(mp, displayValue, v));

				case CYVIVEX.Abstract.Content.ValueDefinition.RangeGE:
					// One-sided ranges use only the first value: RangeGE with 5 gives "⩾ 5", and
					// RangeLT with 5 gives "< 5".
					return GetFormattedRange(GetDisplayValue(mp, displayValue, values[0]), null, inclusive: true);

				case CYVIVEX.Abstract.Content.ValueDefinition.RangeGT:
					return GetFormattedRange(GetDisplayValue(mp, displayValue, values[0]), null, inclusive: false);

				case CYVIVEX.Abstract.Content.ValueDefinition.RangeLE:
					return GetFormattedRange(null, GetDisplayValue(mp, displayValue, values[0]), inclusive: true);

				case CYVIVEX.Abstract.Content.ValueDefinition.RangeLT:
					return GetFormattedRange(null, GetDisplayValue(mp, displayValue, values[0]), inclusive: false);

				case CYVIVEX.Abstract.Content.ValueDefinition.Range:
					// With two or more values the first two are the bounds, e.g. 1 and 5 give "1 ⩽
					// ... ⩽ 5"; a single value becomes a lower bound, "⩾ 1". Any values after the
					// second are ignored.
					if (values.Count > 1)
					{
						return GetFormattedRange(GetDisplayValue(mp, displayValue, values[0]), GetDisplayValue(mp, displayValue, values[1]), inclusive: true);
					}
					else
					{
						return GetFormattedRange(GetDisplayValue(mp, displayValue, values[0]), null, inclusive: true);
					}

				case CYVIVEX.Abstract.Content.ValueDefinition.RangeOpen:
					if (values.Count > 1)
					{
						// Same as Range but with the strict templates: 1 and 5 give "1 < ... < 5",
						// and one value gives "> 1".
						return GetFormattedRange(GetDisplayValue(mp, displayValue, values[0]), GetDisplayValue(mp, displayValue, values[1]), inclusive: false);
					}
					else
					{
						return GetFormattedRange(GetDisplayValue(mp, displayValue, values[0]), null, inclusive: false);
					}

				default:
					// Simple and any definition not listed render only the first value.
					return GetDisplayValue(mp, displayValue, values[0]);
			}
		}

		private static string GetFormattedRange(string start, string end, bool inclusive)
		{
			// Empty bounds count as absent. If the start renders empty but the end is "5", the
			// result is "⩽ 5" (or "< 5"); if both are empty, the result is null.
			if (!String.IsNullOrEmpty(start) && !String.IsNullOrEmpty(end))
			{
				return String.Format(inclusive ? InclusiveBetween : ExclusiveBetween, start, end);
			}
			else if (!String.IsNullOrEmpty(start))
			{
				return String.Format(inclusive ? InclusiveGreater : ExclusiveGreater, start);
			}
			else if (!String.IsNullOrEmpty(end))
			{
				return String.Format(inclusive ? InclusiveLess : ExclusiveLess, end);
			}
			return null;
		}

		public static string GetDisplayValue(IMetaProperty mp, string displayValue, T value)
		{
			if (mp == null)
			{
				return null;
			}

            // selective item
            if (mp.SelectiveList != null)
            {
                // Branch order matters: when a selective list exists, the file, icon and
                // format-string branches are skipped even if no item matches.
                ISelectiveItem si = null;
                // For a nullable T, the list is cast to a list of the underlying non-nullable
                // type. A boxed int? that has a value equals the item's boxed int, and a null
                // value matches nothing. A list of another element type makes the cast throw
                // InvalidCastException.
                if (typeof(T) == typeof(int?)) { si = ((ISelectiveList<int>)(mp.SelectiveList)).Items.FirstOrDefault(x => x.Value.Equals(value)); }
                else if (typeof(T) == typeof(double?)) { si = ((ISelectiveList<double>)(mp.SelectiveList)).Items.FirstOrDefault(x => x.Value.Equals(value)); }
                else if (typeof(T) == typeof(bool?)) { si = ((ISelectiveList<bool>)(mp.SelectiveList)).Items.FirstOrDefault(x => x.Value.Equals(value)); }
                else if (typeof(T) == typeof(DateTime?)) { si = ((ISelectiveList<DateTime>)(mp.SelectiveList)).Items.FirstOrDefault(x => x.Value.Equals(value)); }
                else if (typeof(T) == typeof(Guid?)) { si = ((ISelectiveList<Guid>)(mp.SelectiveList)).Items.FirstOrDefault(x => x.Value.Equals(value)); }
                else if (typeof(T) == typeof(CYVIVEX.Service.FileReferenceData)) { si = ((ISelectiveList<CYVIVEX.Service.FileReferenceData>)(mp.SelectiveList)).Items.FirstOrDefault(x => x.Value.Equals(value)); }
                else if (typeof(T) == typeof(CYVIVEX.Service.PngIconData)) { si = ((ISelectiveList<CYVIVEX.Service.PngIconData>)(mp.SelectiveList)).Items.FirstOrDefault(x => x.Value.Equals(value)); }
                else { si = ((ISelectiveList<T>)(mp.SelectiveList)).Items.FirstOrDefault(x => x.Value.Equals(value)); }

                // With no matching item, the method falls through to the Guid lookup and then to
                // Convert.ToString.
                if (si != null)
                {
                    return si.DisplayText;
                }
            }
            // FileReference
            else if (typeof(T) == typeof(CYVIVEX.Service.FileReferenceData))
            {
                CYVIVEX.Service.FileReferenceData data = value as CYVIVEX.Service.FileReferenceData;
                // A null reference does not return here; it falls through to the final
                // Convert.ToString.
                if (data != null)
                {
                    return data.FileName;
                }
            }
            // PngIconData
            else if (typeof(T) == typeof(CYVIVEX.Service.PngIconData))
            {
                CYVIVEX.Service.PngIconData data = value as CYVIVEX.Service.PngIconData;
                if (data != null)
                {
                    // Icon properties show a fixed "..." placeholder. Other PNG data shows the
                    // length of its Value in brackets, e.g. a length of 2048 gives "[2048]". A
                    // null Value returns null.
                    if (data.Value != null)
                    {
                        if (mp.PropertyType == PropertyTypes.Icon)
                        {
                            return String.Format("...");
                        }

                        return String.Format("[{0}]", data.Value.Length.ToString());
                    }

                    return null;
                }
            }
            // other data types
            else if (!String.IsNullOrWhiteSpace(mp.FormatString))
            {
                // Only double?, int? and DateTime? use FormatString. With the format "F2", 3.14159
                // gives "3.14" under the current culture. A null value or any other T falls
                // through.
                if (typeof(T) == typeof(double?))
                {
                    double? val = value as double?;
                    if (val.HasValue)
                    {
                        return val.Value.ToString(mp.FormatString);
                    }
                }
                else if (typeof(T) == typeof(int?))
                {
                    int? val = value as int?;
                    if (val.HasValue)
                    {
                        return val.Value.ToString(mp.FormatString);
                    }
                }
                else if (typeof(T) == typeof(DateTime?))
                {
                    DateTime? val = value as DateTime?;
                    if (val.HasValue)
                    {
                        return val.Value.ToString(mp.FormatString);
                    }
                }
            }

            // This branch is used only for Guid?, when no earlier branch returned and a data
            // provider is set; any other T, or a null Guid, goes on to Convert.ToString.
            Guid? g = value as Guid?;
			if (typeof(T) == typeof(Guid?) && g != null && Kernel.Kernel.DataProvider != null)
			{
				// Guid selection
				var c = Kernel.Kernel.DataProvider.GetLocalContentObject((Guid)g);
				if (c != null)
				{
					// Shows the first display string, then the second in parentheses: {"A","B"}
					// gives "A (B)", {"A"} gives "A " with a trailing space, and no strings give
					// "? ".
					string s = (c != null && c.DisplayStrings != null && c.DisplayStrings.Length > 0) ? c.DisplayStrings[0] : "?";
					string t = (c != null && c.DisplayStrings != null && c.DisplayStrings.Length > 1) ? String.Format("({0})", c.DisplayStrings[1]) : "";

					return String.Format("{0} {1}", s, t);
				}
				else
				{
					// A Guid with no local content object falls back to the caller-supplied
					// displayValue, which may be null.
					return displayValue;
				}
			}

            // Default text for everything else; Convert.ToString returns an empty string for a
            // null value.
            return Convert.ToString(value);
        }

    }
}
