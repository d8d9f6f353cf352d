/*
 * Shows an array of service selective lists as a count and expands it into one child per list.
 * Each child is a ServiceSelectiveListPropertyDescriptor holding the list, an index name and the
 * environment read from the descriptor that holds the array.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceSelectiveListArrayConverter : ServiceExpandableObjectConverter
    {
        #region Display Formatting
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is CYVIVEX.Service.SelectiveList[])
            {
                CYVIVEX.Service.SelectiveList[] items = value as CYVIVEX.Service.SelectiveList[];
                // Two lists show as "2 SelectiveList(s)"; a value of another type goes to the base
                // converter.
                return string.Format("{0} SelectiveList(s)", items.Length);
            }
            return base.ConvertTo(context, culture, value, destType);
        }
        #endregion

        #region Property creation
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            List<PropertyDescriptor> itemList = new List<PropertyDescriptor>();
            if (value is CYVIVEX.Service.SelectiveList[])
            {
                CYVIVEXEnvironment environment;
                // There is no grid fallback here; without a CYVIVEXPropertyDescriptor in the context,
                // every child gets a null environment.
                try
                {
                    environment = (context.PropertyDescriptor as CYVIVEXPropertyDescriptor).Environment;
                }
                catch
                {
                    environment = null;
                }
                var counter = 0;
                foreach (CYVIVEX.Service.SelectiveList item in value as CYVIVEX.Service.SelectiveList[])
                {
                    // Names run "[0]", "[1]" and so on because counter is read before it is
                    // incremented; the attributes array given to this method is passed unchanged
                    // to every child.
                    itemList.Add(new ServiceSelectiveListPropertyDescriptor(item, string.Format("[{0}]", counter++), attributes, environment));
                }
            }
            return new PropertyDescriptorCollection(itemList.ToArray());
        }
        #endregion
    }
}
