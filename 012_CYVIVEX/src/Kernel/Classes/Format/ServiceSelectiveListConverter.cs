/*
 * Shows one service selective list by its Name and builds its expandable children. GetProperties
 * resolves an environment and adds a row for the kernel SelectiveList with the same ID when one is
 * found. It then adds a SelectiveItem array row for each property that can hold such an array. All
 * of these are appended after the properties returned by the inherited filter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceSelectiveListConverter : ServiceExpandableObjectConverter
    {
        #region Display Formatting
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is CYVIVEX.Service.SelectiveList)
            {
                return (value as CYVIVEX.Service.SelectiveList).Name;
            }
            return base.ConvertTo(context, culture, value, destType);
        }
        #endregion

        #region Property creation
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection attrProps;
            // SelectiveItem[] is the type passed to the inherited filter and the type the loop
            // below gives its own descriptor from attrProps.
            List<PropertyDescriptor> itemList = new List<PropertyDescriptor>(GetFilteredProperties(context, value, attributes, new[] { typeof(CYVIVEX.Service.SelectiveItem[]) }, out attrProps));

            if (value is CYVIVEX.Service.SelectiveList)
            {
                CYVIVEX.Service.SelectiveList item = value as CYVIVEX.Service.SelectiveList;
                CYVIVEXEnvironment metaEnvironment;
                // The enclosing descriptor's environment is tried first and the grid's second. If
                // the context holds no CYVIVEXPropertyDescriptor, the cast yields null, reading
                // Environment throws, and the catch leaves the environment null.
                try
                {
                    metaEnvironment = (context.PropertyDescriptor as CYVIVEXPropertyDescriptor).Environment;
                    if (metaEnvironment == null)
                    {
                        metaEnvironment = fetchGridEnvironment(context);
                    }
                }
                catch
                {
                    metaEnvironment = null;
                }

                if (metaEnvironment != null)
                {
                    // Unlike ServiceMetaDefinitionConverter, the kernel row is appended after the
                    // filtered properties rather than placed first.
                    CYVIVEX.Kernel.SelectiveList selectiveList = metaEnvironment.CYVIVEXDataFactory().GetBaseObject(metaEnvironment.GetSystemMetaClass(CYVIVEX.Kernel.SystemObjects.SELECTIVELIST), item.ID) as CYVIVEX.Kernel.SelectiveList;
                    if (selectiveList != null)
                    {
                        itemList.Add(new SelectiveListPropertyDescriptor(selectiveList, attributes));
                    }
                }
                foreach (PropertyDescriptor pd in attrProps)
                {
                    if (pd.PropertyType.IsAssignableFrom(typeof(CYVIVEX.Service.SelectiveItem[])))
                    {
                        // The item-array row gets item.Items and the same environment, and it is
                        // added even when that environment is null.
                        itemList.Add(new ServiceSelectiveItemArrayPropertyDescriptor(item.Items, pd.Name, attributes, metaEnvironment));

                    }
                }
            }
            return new PropertyDescriptorCollection(itemList.ToArray());
        }
        #endregion
    }
}
