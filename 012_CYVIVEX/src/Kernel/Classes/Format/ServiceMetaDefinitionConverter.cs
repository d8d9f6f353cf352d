/*
 * Shows one service meta definition by its DisplayString and builds its expandable children.
 * GetProperties resolves an environment and looks up the kernel MetaClass with the definition's
 * ID. A row for that class comes first, then a meta-property array row for each property that can
 * hold a MetaProperty array, then the properties returned by the inherited filter. Without an
 * environment the MetaClass row is left out, but the others still appear.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceMetaDefinitionConverter : ServiceExpandableObjectConverter
    {
        #region Display Formatting
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is CYVIVEX.Service.MetaDefinition)
            {
                return (value as CYVIVEX.Service.MetaDefinition).DisplayString;
            }
            return base.ConvertTo(context, culture, value, destType);
        }
        #endregion

        #region Property creation
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection attrProps;
            // MetaProperty[] is the type handed to the inherited filter and also the type the loop
            // below builds its own descriptor for; attrProps receives the property set that loop
            // searches.
            List<PropertyDescriptor> itemList = new List<PropertyDescriptor>(GetFilteredProperties(context, value, attributes, new[] { typeof(CYVIVEX.Service.MetaProperty[]) }, out attrProps));

            List<PropertyDescriptor> fullItemList = new List<PropertyDescriptor>();
            if (value is MetaDefinition)
            {
                MetaDefinition item = value as MetaDefinition;
                CYVIVEXEnvironment metaEnvironment;
                // The parent descriptor's environment is tried first and the grid's second; a
                // context without a CYVIVEXPropertyDescriptor throws into the catch and gives null.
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
                    // The data factory is asked for the object with the definition's ID under the
                    // system MetaClass meta class. A missing object or one of another type gives
                    // null through "as", and then no row is added.
                    MetaClass metaClassToAdd = metaEnvironment.CYVIVEXDataFactory().GetBaseObject(metaEnvironment.GetSystemMetaClass(CYVIVEX.Kernel.SystemObjects.METACLASS), item.ID) as MetaClass;
                    if (metaClassToAdd != null)
                    {
                        fullItemList.Add(new MetaClassPropertyDescriptor(metaClassToAdd, attributes));
                    }
                }
                foreach (PropertyDescriptor pd in attrProps)
                {
                    // IsAssignableFrom also matches a property typed as a base of MetaProperty[],
                    // such as object or Array; the children always come from item.MetaProperties.
                    if (pd.PropertyType.IsAssignableFrom(typeof(CYVIVEX.Service.MetaProperty[])))
                    {
                        fullItemList.Add(new ServiceMetaPropertyArrayPropertyDescriptor(item.MetaProperties, pd.Name, attributes, metaEnvironment));

                    }
                }
                foreach (var itemInner in itemList)
                {
                    fullItemList.Add(itemInner);
                }
            }
            // A value that is not a MetaDefinition gives an empty collection, even though itemList
            // was already filled.
            return new PropertyDescriptorCollection(fullItemList.ToArray());
        }
        #endregion
    }
}
