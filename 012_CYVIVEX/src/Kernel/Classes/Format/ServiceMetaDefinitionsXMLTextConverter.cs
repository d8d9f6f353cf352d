/*
 * Lets the raw meta-definition XML appear as plain text. A string converts to itself for display,
 * CanConvertFrom accepts strings, and ConvertFrom leaves the actual conversion to the base
 * TypeConverter.
 */
using System;
using System.ComponentModel;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceMetaDefinitionsXMLTextConverter : TypeConverter
    {
        #region Display Formatting
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is string)
            {
                // No parsing or shortening is done, so the full XML is shown.
                return value.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            return base.ConvertFrom(context, culture, value);
        }
        #endregion
    }
}
