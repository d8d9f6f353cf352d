/*
 * Shows an array of selective items as a count and expands it into one child per item. Each child
 * is a ServiceSelectiveItemPropertyDescriptor carrying the environment of the descriptor that
 * holds the array. The using alias pins SelectiveItem to CYVIVEX.Service.SelectiveItem for every
 * use in this file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classes.Format
{
    using SelectiveItem = CYVIVEX.Service.SelectiveItem;

    internal class ServiceSelectiveItemArrayConverter : ServiceExpandableObjectConverter
    {
        #region Display Formatting
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is SelectiveItem[])
            {
                SelectiveItem[] items = value as SelectiveItem[];
                // Five items show as "5 SelectiveItem(s)"; a value of another type goes to the
                // base converter.
                return string.Format("{0} SelectiveItem(s)", items.Length);
            }
            return base.ConvertTo(context, culture, value, destType);
        }
        #endregion

        #region Property creation
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            List<PropertyDescriptor> itemList = new List<PropertyDescriptor>();
            if (value is SelectiveItem[])
            {
                CYVIVEXEnvironment environment;
                // A context without a CYVIVEXPropertyDescriptor leaves the environment null; the
                // entries are still listed.
                try
                {
                    environment = (context.PropertyDescriptor as CYVIVEXPropertyDescriptor).Environment;
                }
                catch
                {
                    environment = null;
                }
                var counter = 0;
                foreach (SelectiveItem item in value as SelectiveItem[])
                {
                    // Post-increment gives the children the names "[0]", "[1]" and so on, in array
                    // order, and each child gets the same attributes array.
                    itemList.Add(new ServiceSelectiveItemPropertyDescriptor(item, string.Format("[{0}]", counter++), attributes, environment));
                }
            }
            return new PropertyDescriptorCollection(itemList.ToArray());
        }
        #endregion
    }
}
