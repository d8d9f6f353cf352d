/*
 * Shows an array of service meta properties as a count and expands it into one child per property.
 * Each child is a ServiceMetaPropertyPropertyDescriptor carrying the environment taken from the
 * descriptor that holds the array.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceMetaPropertyArrayPropertyConverter : ServiceExpandableObjectConverter
    {
        #region Display Formatting
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
        {
            if (destType == typeof(string) && value is CYVIVEX.Service.MetaProperty[])
            {
                CYVIVEX.Service.MetaProperty[] item = value as CYVIVEX.Service.MetaProperty[];
                // Four properties show as "4 MetaProperty(s)"; a value of another type goes to the
                // base converter.
                return string.Format("{0} MetaProperty(s)", item.Length);
            }
            return base.ConvertTo(context, culture, value, destType);
        }
        #endregion

        #region Property creation
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
            List<PropertyDescriptor> itemList = new List<PropertyDescriptor>();
            if (value is CYVIVEX.Service.MetaProperty[])
            {
                CYVIVEXEnvironment environment;
                // With no CYVIVEXPropertyDescriptor in the context, the children are still listed but
                // get a null environment.
                try
                {
                    environment = (context.PropertyDescriptor as CYVIVEXPropertyDescriptor).Environment;
                }
                catch
                {
                    environment = null;
                }
                var counter = 0;
                foreach (CYVIVEX.Service.MetaProperty subItem in value as CYVIVEX.Service.MetaProperty[])
                {
                    // Children are named by position, "[0]", "[1]" and onward, in array order; the
                    // grid environment fallback is not tried here.
                    itemList.Add(new ServiceMetaPropertyPropertyDescriptor(subItem, string.Format("[{0}]", counter++), attributes, environment));
                }
            }
            return new PropertyDescriptorCollection(itemList.ToArray());
        }
        #endregion
    }
}
