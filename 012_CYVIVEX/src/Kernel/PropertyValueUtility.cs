namespace CYVIVEX.Kernel
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using CYVIVEX.Content;
    using Kernel.Geography;

    /// <summary>
    /// utility class for converting a property value to a specific type
    /// </summary>
    public static class PropertyValueUtility
    {
        /// <summary>
        /// Numeric strings accepted as booleans when Boolean.TryParse fails; both "1" and "-1" mean
        /// true.
        /// </summary>
        private static string[] BOOL_TRUE_VALUES = new string[] { "1", "-1" };
        private static string[] BOOL_FALSE_VALUES = new string[] { "0" };

        /// <summary>
        /// try to convert a value to the defined target type
        /// </summary>
        /// <param name="value">the value to convert</param>
        /// <param name="type">the type as MetaProperty.PropertyTypes</param>
        /// <param name="convertedValue">converted value in case of success</param>
        /// <returns>true when convert value to the type was successfull</returns>
        public static bool TryConvert(string value, PropertyTypes type, out Object convertedValue)
        {
            return TryConvert(value, type, null, out convertedValue);
        }

        /// <summary>
        /// try to convert a value to the defined target type
        /// </summary>
        /// <param name="value">the value to convert</param>
        /// <param name="type">the type as MetaProperty.PropertyTypes</param>
        /// <param name="formatString">string with special instructions for converting e.g. a datetime to a string</param>
        /// <param name="convertedValue">converted value in case of success</param>
        /// <returns></returns>
        internal static bool TryConvert(Object value, PropertyTypes type, string formatString, out Object convertedValue)
        {
            Boolean result = false;
            convertedValue = null;

            switch (type)
            {
                case PropertyTypes.boolean:
                    Boolean valueBool = false;
                    // String input goes through the lenient parsers; any other object goes through
                    // Convert, whose exceptions are turned into a false result.
                    if( value is string )
                    {
                        result = TryParseBoolean( value as string, out valueBool );
                    }
                    else
                    {
                        try
                        {
                            valueBool = Convert.ToBoolean(value);
                            result = true;
                        }
                        catch (Exception)
                        {
                            result = false;
                        }
                    }
                    if (result)
                        convertedValue = valueBool;
                    break;
                case PropertyTypes.image:
                case PropertyTypes.textHTML:
                case PropertyTypes.textUnicode:
                case PropertyTypes.AudioVideo:
                case PropertyTypes.text250CharMax:
                case PropertyTypes.Json:
                case PropertyTypes.complexProperty:
                case PropertyTypes.ChartData:
                    {
                        // Text kinds always succeed, and a null input yields null as a successful
                        // result.
                        if (value == null)
                            convertedValue = null;
                        else
                            convertedValue = value.ToString();
                        result = true;
                        break;
                    }
                case PropertyTypes.integer:
                    {
                        Int32 valueInt32 = 0;
                        // TryParseNumber first cleans the string and parses it invariantly as a
                        // double, so "12.0" is accepted as 12 for an integer property.
                        if (value is string)
                            result = TryParseNumber<Int32>(value as string, out valueInt32);
                        else
                        {
                            try
                            {
                                valueInt32 = Convert.ToInt32(value);
                                result = true;
                            }
                            catch (Exception)
                            {
                                result = false;
                            }
                        }
                        if (result)
                            convertedValue = valueInt32;
                        break;
                    }
                case PropertyTypes.Long:
                    {
                        Int64 valueInt64 = 0;
                        if (value is string)
                            result = TryParseNumber<Int64>(value as string, out valueInt64);
                        else
                        {
                            try
                            {
                                valueInt64 = Convert.ToInt64(value);
                                result = true;
                            }
                            catch (Exception)
                            {
                                result = false;
                            }
                        }
                        if (result)
                            convertedValue = valueInt64;
                        break;
                    }
                case PropertyTypes.real:
                    {
                        Double valueDouble = 0.0d;
                        if (value is string)
                            result = TryParseNumber<Double>(value as string, out valueDouble);
                        else
                        {
                            try
                            {
                                valueDouble = Convert.ToDouble(value);
                                result = true;
                            }
                            catch (Exception)
                            {
                                result = false;
                            }
                        }
                        if (result)
                            convertedValue = valueDouble;
                        break;
                    }
                case PropertyTypes.dateTime:
                    {
                        DateTime valueDateTime = new DateTime();
                        if (value is string)
                        {
                            // With no format string, normal parsing is tried first and then a
                            // numeric string is read as an OLE Automation date, so "43831" becomes
                            // a date.
                            if (string.IsNullOrEmpty(formatString))
                            {
                                result = DateTime.TryParse(value as string, out valueDateTime);
                                if (!result)
                                {
                                    double oleDate;
                                    if (TryParseNumber<Double>(value as string, out oleDate))
                                    {
                                        // try to convert string to oleDate
                                        try
                                        {
                                            // FromOADate throws for numbers outside the OLE date
                                            // range, and the catch turns that into a failed
                                            // conversion.
                                            valueDateTime = DateTime.FromOADate(oleDate);
                                            result = true;
                                        }
                                        catch (Exception)
                                        {
                                            result = false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A non-empty format must match exactly; there is no numeric
                                // fallback in this case.
                                result = DateTime.TryParseExact(value as string, formatString, null, DateTimeStyles.None, out valueDateTime);
                            }
                        }
                        else
                        {
                            try
                            {
                                valueDateTime = Convert.ToDateTime(value);
                                result = true;
                            }
                            catch (Exception)
                            {
                                result = false;
                            }
                        }
                        if (result)
                            convertedValue = valueDateTime;
                        break;
                    }
                case PropertyTypes.guid:
                    {
                        Guid valueGuid = Guid.Empty;
                        result = false;
                        // Only strings are accepted for guid; a boxed Guid input fails.
                        if (value is string)
                            result = Guid.TryParse(value as string, out valueGuid);
                        if (result)
                            convertedValue = valueGuid;
                        break;
                    }
                case PropertyTypes.GeoInformation:
                    {
                        GeoInformation valueGeo = new GeoInformation();
                        result = false;
                        // Like guid, only a string can be parsed into GeoInformation.
                        if (value is string)
                            result = GeoInformation.TryParse(value as string, out valueGeo);
                        if (result)
                            convertedValue = valueGeo;
                        break;
                    }
                case PropertyTypes.geography:
                    {
                        // Geography values are never produced here; the call succeeds with a null
                        // result.
                        convertedValue = null;
                        result = true;
                        break;
                    }
                case PropertyTypes.undefined:
                    break;
            }

            return result;
        }

        /// <summary>
        /// try to convert a value between two specific types
        /// </summary>
        /// <typeparam name="SourceType">the source type</typeparam>
        /// <typeparam name="TargetType">the target type</typeparam>
        /// <param name="value">the value to convert</param>
        /// <param name="convertedValue">the converted value</param>
        /// <returns>true when conversion value to target type is possible</returns>
        public static bool TryConvert<SourceType, TargetType>(SourceType value, PropertyTypes type, out TargetType convertedValue)
        {
            convertedValue = default(TargetType);

            if (typeof(TargetType).Equals(typeof(SourceType)))
            {
                Object convertedObject = value;
                convertedValue = (TargetType)convertedObject;
                return true;
            }

            //  WKT String in GeoInformationtyp umwandeln
            if (typeof(SourceType).Equals(typeof(String)) && typeof(TargetType).Equals(typeof(GeoInformation)))
            {
                GeoInformation geoInfo;
                CYVIVEX.Kernel.Geography.WKTParser parser = new CYVIVEX.Kernel.Geography.WKTParser();
                if (parser.TryParseGeoInformation(value as string, out geoInfo))
                {
                    convertedValue = (TargetType)(Object)geoInfo;
                    return true;
                }
                // Returns false when WKT parsing fails; convertedValue is then left at
                // default, which is null for GeoInformation.
                return false;
            }

            //  GeoInformation  in WKT String umwandeln
            if (typeof(SourceType).Equals(typeof(GeoInformation)) && typeof(TargetType).Equals(typeof(String)))
            {
                convertedValue = (TargetType)(Object)((GeoInformation)(object)value).ToString("SRID=4326");
                return true;
            }

            bool result = false;
            // A null value fails here rather than being given a default.
            if (value != null)
                result = TryConvert<TargetType>(value, type, out convertedValue);

            return result;
        }

        /// <summary>
        /// try to convert a value to the target type which is defined by the type parameter
        /// </summary>
        /// <remarks>
        /// calls the tryconvert function which supports a format string to control the conversion 
        /// using a complex type like datetime
        /// </remarks>
        /// <typeparam name="TargetType">the target type</typeparam>
        /// <param name="value">the value to convert</param>
        /// <param name="type">the type as MetaProperty.PropertyTypes</param>
        /// <param name="convertedValue">the converted value which was converted to the targettype</param>
        /// <returns>true when the convert was successful otherwise false</returns>
        public static bool TryConvert<TargetType>(Object value, PropertyTypes type, out TargetType convertedValue)
        {
            return TryConvert(value, type, null, out convertedValue);
        }

        /// <summary>
        /// try to convert a value to the target type which is defined by the type parameter
        /// </summary>
        /// <typeparam name="TargetType">the target type</typeparam>
        /// <param name="value">the value to convert</param>
        /// <param name="type">the type as MetaProperty.PropertyTypes</param>
        /// <param name="formatString">string with special instructions for converting e.g. a datetime to a string</param>
        /// <param name="convertedValue">the converted value which was converted to the targettype</param>
        /// <returns>true when the convert was successful otherwise false</returns>
        public static bool TryConvert<TargetType>(Object value, PropertyTypes type, string formatString, out TargetType convertedValue)
        {
            convertedValue = default(TargetType);

            // The target type must be able to hold the kind's system type; asking for Int32 on a
            // real property fails before any parsing.
            Type targetSystemType = MetaProperty.ConvertToSystemType(type);

            if (typeof(TargetType).IsAssignableFrom(targetSystemType))
            {
                Object convertedObject;
                if (PropertyValueUtility.TryConvert(value, type, formatString, out convertedObject))
                {
                    if (convertedObject == null)
                    {
                        // A null result counts as success only for target types that can hold
                        // null; for value types the call falls through and fails.
                        if (default(TargetType) == null)
                        {
                            convertedValue = default(TargetType);
                            return true;
                        }
                    }
                    if (convertedObject is TargetType)
                    {
                        convertedValue = (TargetType)convertedObject;
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// try to convert a string to the target type which is defined by a metaproperty
        /// </summary>
        /// <typeparam name="TargetType">the target type</typeparam>
        /// <param name="value">the value to convert</param>
        /// <param name="metaProperty">the metaProperty describes the target type</param>
        /// <param name="convertedValue">the converted value which was converted to the targettype</param>
        /// <returns>true when the convert was successful otherwise false</returns>
        public static bool TryConvert<TargetType>(String value, MetaProperty metaProperty, out TargetType convertedValue)
        {
            convertedValue = default(TargetType);
             
            if (metaProperty == null)
                return false;

            // Uses the metaProperty's system type, so the same assignability rule applies as for a
            // bare property kind.
            if (typeof(TargetType).IsAssignableFrom(metaProperty.GetSystemType))
            {
                return TryConvert<TargetType>(value, metaProperty.PropertyType, metaProperty.FormatString, out convertedValue);
            }
            return false;
        }

        /// <summary>
        /// Accepts "true"/"false" in any case, plus "0" for false and "1" or "-1" for true;
        /// anything else, including null, fails with false.
        /// </summary>
        private static bool TryParseBoolean(string stringValue, out bool value)
        {
            value = false; // default value !

            // try to parse boolean
            Boolean result = Boolean.TryParse(stringValue, out value);

            // parse boolean string failed?
            if (!result)
            {
                // is stringvalue in boolean false definition?
                if (BOOL_FALSE_VALUES.Contains(stringValue))
                {
                    value = false;
                    result = true;
                }
                else if (BOOL_TRUE_VALUES.Contains(stringValue))
                {
                    // is stringvalue in boolean true definition?
                    value = true;
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Supports only Int32, Int64 and Double; any other GenType always returns false.
        /// </summary>
        private static bool TryParseNumber<GenType>(string numberString, out GenType resultValue)
        {
            // The string is cleaned first and then parsed with the invariant culture, so '.' is
            // always the decimal separator.
            string prepared = CYVIVEX.Service.CYVIVEXSerializer.CleanNumberString(numberString);
            var nFormatInfo = CultureInfo.InvariantCulture.NumberFormat;

            resultValue = default(GenType);

            object convertedNumberValue = null;

            // try to convert to int64
            Int64 val64;
            // Int64 tries an exact integer parse first, keeping full precision for values beyond
            // what a double holds exactly.
            if (typeof(GenType) == typeof(Int64) && Int64.TryParse(prepared, out val64))
            {
                convertedNumberValue = val64;
            }
            else
            {
                Double valDouble;
                // NumberStyles.Any accepts signs, thousands separators, currency symbols and
                // exponents, such as "1e3".
                if (Double.TryParse(prepared, NumberStyles.Any, nFormatInfo, out valDouble))
                {
                    if (typeof(GenType) == typeof(Int32))
                    {
                        try
                        {
                            // Convert.ToInt32 rounds to even, so 2.5 gives 2 and 3.5 gives 4;
                            // values out of Int32 range throw and are caught as failure.
                            convertedNumberValue = Convert.ToInt32(valDouble);
                        }
                        catch (Exception)
                        {
                            convertedNumberValue = null;
                        }
                    }
                    else if (typeof(GenType) == typeof(Int64))
                    {
                        try
                        {
                            convertedNumberValue = Convert.ToInt64(valDouble);
                        }
                        catch (Exception)
                        {
                            convertedNumberValue = null;
                        }
                    }
                    else if (typeof(GenType) == typeof(Double))
                    {
                        convertedNumberValue = valDouble;
                    }
                }
            }

            if (convertedNumberValue != null && convertedNumberValue is GenType)
            {
                resultValue = (GenType)convertedNumberValue;
                return true;
            }

            return false;
        }

        /// <summary>
        /// is a datetime value which is not equal default(DateTime)
        /// </summary>
        /// <param name="value">the datetime value to check</param>
        /// <returns>true if not default(DateTime) value</returns>
        public static bool DateTimeValueSet(DateTime value)
        {
            // Only DateTime.MinValue counts as unset; any later value counts as set.
            return (value > DateTime.MinValue);
        }

    }
}
