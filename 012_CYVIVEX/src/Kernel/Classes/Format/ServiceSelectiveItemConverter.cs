/*
 * Shows one selective item in a property grid by its description text. It lists the item's
 * properties through the inherited filter with no types set aside, so no child gets a custom
 * descriptor. The using alias ties SelectiveItem to the service type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classes.Format
{
    using SelectiveItem = CYVIVEX.Service.SelectiveItem;

    internal class ServiceSelectiveItemConverter : ServiceExpandableObjectConverter
    {
        #region Display Formatting
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is SelectiveItem)
            {
                // A null Description is shown as an empty entry.
                if ((value as SelectiveItem).Description == null)
                {
                    return string.Empty;
                }
                // The label is the Value of the Description object, not that object's own
                // ToString.
                return (value as SelectiveItem).Description.Value;
            }
            return base.ConvertTo(context, culture, value, destType);
        }
        #endregion

        #region Property creation
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            List<PropertyDescriptor> itemList = new List<PropertyDescriptor>(GetFilteredProperties(context, value, attributes, new Type[] { }));
            return new PropertyDescriptorCollection(itemList.ToArray());
        }
        #endregion
    }
}
