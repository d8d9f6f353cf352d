/*
 * Converts between PropertyTypes and other forms: a numeric string to the enum, the enum to a CLR
 * type, the enum to a boxed default value, and the enum plus search text to a typed search
 * criterion. The methods are independent and share no state. Each switch lists its own set of
 * members, so a member handled in one can fall to the default of another. For example, Json gets a
 * string criterion but maps to Object with a null default, and ChartData maps to a type but gets
 * no criterion.
 */
namespace CYVIVEX.Kernel
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using CYVIVEX.Content;
    using Kernel.Geography;
    using CYVIVEX.Service.DTO;
    using CYVIVEX.Service.DTO.V262;

    internal static class PropertyTypeUtility
    {
        /// <summary>
        /// Accepts only the decimal text of a defined member. Null, empty text, a member name such
        /// as "boolean", or a number with no matching member all yield undefined.
        /// </summary>
        internal static PropertyTypes ConvertToPropertyType(String val)
        {
            Int32 metaOID;
            if (Int32.TryParse(val, out metaOID))
            {
                // Needed because casting any Int32 to the enum succeeds even when no member has
                // that value.
                if (Enum.IsDefined(typeof(PropertyTypes), metaOID))
                    return ((PropertyTypes)metaOID);
            }
            return PropertyTypes.undefined;
        }

        internal static Type ConvertToSystemType(PropertyTypes pType)
        {
            Type result = null;

            switch (pType)
            {
                case PropertyTypes.boolean:
                    result = typeof(Boolean);
                    break;
                case PropertyTypes.AudioVideo:
                case PropertyTypes.image:
                case PropertyTypes.textHTML:
                case PropertyTypes.textUnicode:
                case PropertyTypes.text250CharMax:
                case PropertyTypes.complexProperty:
                    result = typeof(String);
                    break;
                case PropertyTypes.integer:
                    result = typeof(Int32);
                    break;
                case PropertyTypes.Long:
                    result = typeof(Int64);
                    break;
                case PropertyTypes.real:
                    result = typeof(Double);
                    break;
                case PropertyTypes.dateTime:
                    result = typeof(DateTime);
                    break;
                // Maps to nullable Guid, while DefaultValueForPropertyType returns a plain
                // Guid.Empty for the same member.
                case PropertyTypes.guid:
                    result = typeof(Guid?);
                    break;
                case PropertyTypes.GeoInformation:
                    result = typeof(GeoInformation);
                    break;
                case PropertyTypes.ChartData:
                    result = typeof(ChartData);
                    break;
                case PropertyTypes.geography:
                    result = typeof(Geography.Geography);
                    break;
                // Every unlisted member, including undefined and Json, maps to Object.
                default:
                    result = typeof(Object);
                    break;
            }
            return result;
        }

        internal static Object DefaultValueForPropertyType(PropertyTypes pType)
        {
            switch (pType)
            {
                case PropertyTypes.boolean:
                    // Compares the text "False" with "True", which is never equal, so this always
                    // returns a boxed false.
                    return Boolean.FalseString.Equals(Boolean.TrueString);
                case PropertyTypes.AudioVideo:
                case PropertyTypes.image:
                case PropertyTypes.textHTML:
                case PropertyTypes.textUnicode:
                case PropertyTypes.text250CharMax:
                case PropertyTypes.complexProperty:
                    return null;
                case PropertyTypes.integer:
                    // The literal boxes as Int32; the cast and the d suffix below keep Long and
                    // real boxed as Int64 and Double, matching ConvertToSystemType.
                    return 0;
                case PropertyTypes.Long:
                    return ((Int64)(0));
                case PropertyTypes.real:
                    return 0.0d;
                case PropertyTypes.dateTime:
                    // A parameterless DateTime equals DateTime.MinValue.
                    return new DateTime();
                case PropertyTypes.guid:
                    return new Guid();
                case PropertyTypes.GeoInformation:
                    return new GeoInformation();
                // Returns null although ConvertToSystemType gives geography a concrete type.
                case PropertyTypes.geography:
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Unparsable text does not return null: each typed branch falls back to the criterion's
        /// parameterless constructor. Null comes only from unlisted members such as ChartData,
        /// geography and undefined.
        /// </summary>
        internal static QuerySearchCriterion CreateQuerySearchCriterion(PropertyTypes pType, string searchValue)
        {
            int intVal;
            long longVal;
            double doubeleVal;
            bool boolVal;
            DateTime dateTimeVal;
            Guid guidVal;

            switch (pType)
            {
                case PropertyTypes.boolean:
                    {
                        // Boolean.TryParse accepts only "true" or "false", ignoring case and
                        // surrounding whitespace, so "1" takes the parameterless branch.
                        if (Boolean.TryParse(searchValue, out boolVal))
                        {
                            return new TypedQuerySearchCriterion<Boolean>(boolVal);
                        }
                        else
                        {
                            return new TypedQuerySearchCriterion<Boolean>();
                        }
                    }
                case PropertyTypes.AudioVideo:
                case PropertyTypes.image:
                case PropertyTypes.textHTML:
                case PropertyTypes.textUnicode:
                case PropertyTypes.text250CharMax:
                case PropertyTypes.complexProperty:
                case PropertyTypes.Json:
                    {
                        // Text types pass searchValue through unparsed, so a null searchValue
                        // reaches the criterion as null.
                        return new TypedQuerySearchCriterion<String>(searchValue);
                    }
                case PropertyTypes.integer:
                    {
                        // Int32.TryParse without a provider uses the current culture and rejects
                        // decimals or values beyond Int32 range. For example, "3000000000" falls
                        // back to the parameterless constructor.
                        if (Int32.TryParse(searchValue, out intVal))
                        {
                            return new TypedQuerySearchCriterion<Int32>(intVal);
                        }
                        else
                        {
                            return new TypedQuerySearchCriterion<Int32>();
                        }
                    }
                case PropertyTypes.Long:
                    {
                        if (Int64.TryParse(searchValue, out longVal))
                        {
                            return new TypedQuerySearchCriterion<Int64>(longVal);
                        }
                        else
                        {
                            return new TypedQuerySearchCriterion<Int64>();
                        }
                    }
                case PropertyTypes.real:
                // GeoInformation search text is parsed as a number, not as geometry, so "12.5"
                // gives a Double criterion.
                case PropertyTypes.GeoInformation:
                    {
                        // Uses the current culture, so whether "1,5" or "1.5" parses as one and a
                        // half depends on the thread's culture.
                        if (Double.TryParse(searchValue, out doubeleVal))
                        {
                            return new TypedQuerySearchCriterion<Double>(doubeleVal);
                        }
                        else
                        {
                            return new TypedQuerySearchCriterion<Double>();
                        }
                    }
                case PropertyTypes.dateTime:
                    {
                        // Also culture dependent; a date such as "03/04/2020" can read as March or
                        // April depending on the current culture.
                        if (DateTime.TryParse(searchValue, out dateTimeVal))
                        {
                            return new TypedQuerySearchCriterion<DateTime>(dateTimeVal);
                        }
                        else
                        {
                            return new TypedQuerySearchCriterion<DateTime>();
                        }
                    }
                case PropertyTypes.guid:
                    {
                        // Guid.TryParse accepts the standard formats, with or without braces or
                        // hyphens.
                        if (Guid.TryParse(searchValue, out guidVal))
                        {
                            return new TypedQuerySearchCriterion<Guid>(guidVal);
                        }
                        else
                        {
                            return new TypedQuerySearchCriterion<Guid>();
                        }
                    }
                default:
                    return null;
            }
        }
    }
}
