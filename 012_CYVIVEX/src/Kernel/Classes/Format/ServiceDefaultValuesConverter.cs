/*
 * Gives a property grid a type label for a service default-values object and lists its child
 * properties. ConvertTo compares the value's exact runtime type against a fixed set of known
 * default-value classes and returns a readable type name, while other values and target types go
 * to the base converter. GetProperties hands every property to the inherited filter with no types
 * set aside, so no child gets a custom descriptor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceDefaultValuesConverter : ServiceExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is CYVIVEX.Service.DefaultValues)
            {
                // The checks use GetType() equality, not "is", so a subclass of a listed type is
                // not matched and falls through to item.ToString(). For example, a
                // TypeDefaultValues<int?> instance yields "TypeDefaultValues<Nullable<int>>".
                DefaultValues item = value as DefaultValues;

                if (item.GetType() == typeof(GeoDefaultValues))
                {
                    return @"GeoDefaultValues";
                }
                else if (item.GetType() == typeof(TypeDefaultValues<Int32?>))
                {
                    return @"TypeDefaultValues<Nullable<int>>";
                }
                if (item.GetType() == typeof(TypeDefaultValues<string>))
                {
                    return @"TypeDefaultValues<string>";
                }
                if (item.GetType() == typeof(TypeDefaultValues<bool?>))
                {
                    return @"TypeDefaultValues<Nullable<bool>>";
                }
                if (item.GetType() == typeof(TypeDefaultValues<DateTime?>))
                {
                    return @"TypeDefaultValues<Nullable<DateTime>>";
                }
                if (item.GetType() == typeof(TypeDefaultValues<double?>))
                {
                    return @"TypeDefaultValues<Nullable<double>>";
                }
                if (item.GetType() == typeof(GuidDefaultValues))
                {
                    return @"GuidDefaultValues";
                }
                return item.ToString();
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            List<PropertyDescriptor> itemList = new List<PropertyDescriptor>(GetFilteredProperties(context, value, attributes, new Type[] { }));
            return new PropertyDescriptorCollection(itemList.ToArray());
        }
    }
}
