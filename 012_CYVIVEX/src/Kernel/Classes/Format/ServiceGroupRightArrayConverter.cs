/*
 * Shows an array of group rights in a property grid as a count line and expands it into one child
 * row per entry. ConvertTo builds the count text, and CanConvertTo accepts string in any context.
 * GetProperties wraps each right in a ServiceGroupRightPropertyDescriptor that carries the
 * environment fetched from the grid context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CYVIVEX.Service.DTO.V240;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceGroupRightArrayConverter : ServiceExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is GroupRight[])
            {
                // Three entries give "3 Group Right(s)"; a null value fails the type test above
                // and goes to the base converter.
                return String.Format("{0} Group Right(s)", (value is GroupRight[]) ? (value as GroupRight[]).Length : 0);
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection attrProps = base.GetProperties(context, value, attributes);
            List<PropertyDescriptor> itemList = new List<PropertyDescriptor>();

            if (value is GroupRight[])
            {
                var counter = 0;
                foreach (GroupRight item in value as GroupRight[])
                {
                    // Every child gets the same name "GroupRight" and a null attribute array,
                    // unlike the indexed "[n]" names of the other array converters.
                    ServiceGroupRightPropertyDescriptor descriptor = new ServiceGroupRightPropertyDescriptor(item, "GroupRight", null, fetchGridEnvironment(context));
                    itemList.Add(descriptor);
                    counter++;
                }
            }
            return new PropertyDescriptorCollection(itemList.ToArray());
        }
    }
}
