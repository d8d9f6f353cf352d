/*
 * Shows one service meta property by its Name and builds its expandable children from kernel
 * objects and its own default-value data. GetProperties takes the environment from the enclosing
 * descriptor and resolves the property's ID to at most one kernel object. It then adds the
 * selective list the property refers to, descriptors for its InitialValues and DefaultValues, and
 * finally the properties returned by the inherited filter. With no environment, only the
 * default-value rows and the filtered properties appear.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceMetaPropertyConverter : ServiceExpandableObjectConverter
    {
        #region Display Formatting
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is CYVIVEX.Service.MetaProperty)
            {
                return (value as CYVIVEX.Service.MetaProperty).Name;
            }
            return base.ConvertTo(context, culture, value, destType);
        }
        #endregion

        #region Property creation
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection attrProps;
            // DefaultValues is the type passed to the inherited filter and the type for which the
            // loop below adds its own descriptors from attrProps.
            List<PropertyDescriptor> itemList = new List<PropertyDescriptor>(GetFilteredProperties(context, value, attributes, new[] { typeof(CYVIVEX.Service.DefaultValues) }, out attrProps));

            List<PropertyDescriptor> fullItemList = new List<PropertyDescriptor>();
            if (value is CYVIVEX.Service.MetaProperty)
            {
                CYVIVEXEnvironment metaEnvironment;
                // The grid is not tried as a fallback here; a context without a
                // CYVIVEXPropertyDescriptor throws into the catch and gives a null environment.
                try
                {
                    metaEnvironment = (context.PropertyDescriptor as CYVIVEXPropertyDescriptor).Environment;
                }
                catch
                {
                    metaEnvironment = null;
                }

                CYVIVEX.Service.MetaProperty item = value as CYVIVEX.Service.MetaProperty;

                // The ID is tried in a fixed order: as a MetaProperty, then as a QueryItem, then
                // as a PoolMetaProperty. The first hit wins and the later lookups are skipped; a
                // pool property also uses MetaPropertyPropertyDescriptor.
                MetaProperty propertyToAdd = (metaEnvironment != null) ? metaEnvironment.CYVIVEXDataFactory().GetBaseObject(metaEnvironment.GetSystemMetaClass(CYVIVEX.Kernel.SystemObjects.METAPROPERTY), item.ID) as MetaProperty : null;
                if (propertyToAdd != null)
                {
                    fullItemList.Add(new MetaPropertyPropertyDescriptor(propertyToAdd, attributes));
                }
                else if (metaEnvironment != null)
                {
                    QueryItem queryItemToAdd = metaEnvironment.CYVIVEXDataFactory().GetBaseObject(metaEnvironment.GetSystemMetaClass(CYVIVEX.Kernel.SystemObjects.QUERYITEM), item.ID) as QueryItem;
                    if (queryItemToAdd != null)
                    {
                        fullItemList.Add(new QueryItemPropertyDescriptor(queryItemToAdd, attributes));
                    }
                    else
                    {
                        PoolMetaProperty poolMetaPropertyToAdd = metaEnvironment.CYVIVEXDataFactory().GetBaseObject(metaEnvironment.GetSystemMetaClass(CYVIVEX.Kernel.SystemObjects.POOL_METAPROPERTY), item.ID) as PoolMetaProperty;
                        if (poolMetaPropertyToAdd != null)
                        {
                            fullItemList.Add(new MetaPropertyPropertyDescriptor(poolMetaPropertyToAdd, attributes));
                        }
                    }
                }
                // The selective list is looked up by the property's own SelectiveList ID, whatever
                // the ID lookup above found; a property without a SelectiveList value skips this
                // step.
                if (metaEnvironment != null && item.SelectiveList.HasValue)
                {
                    SelectiveList selectiveListToAdd = metaEnvironment.CYVIVEXDataFactory().GetBaseObject(metaEnvironment.GetSystemMetaClass(CYVIVEX.Kernel.SystemObjects.SELECTIVELIST), item.SelectiveList.Value) as SelectiveList;
                    if (selectiveListToAdd != null)
                    {
                        fullItemList.Add(new SelectiveListPropertyDescriptor(selectiveListToAdd, attributes));
                    }
                }

                foreach (PropertyDescriptor pd in attrProps)
                {
                    // Only properties named exactly "InitialValues" or "DefaultValues" get a row
                    // here; any other property of a compatible type gets none from this loop. Each
                    // row reads its data from the item, not from the property descriptor.
                    if (pd.PropertyType.IsAssignableFrom(typeof(CYVIVEX.Service.DefaultValues)) && pd.Name == @"InitialValues")
                    {
                        fullItemList.Add(new ServiceDefaultValuesPropertyDescriptor(item.InitialValues, pd.Name, attributes, metaEnvironment));
                    }
                    else if (pd.PropertyType.IsAssignableFrom(typeof(CYVIVEX.Service.DefaultValues)) && pd.Name == @"DefaultValues")
                    {
                        fullItemList.Add(new ServiceDefaultValuesPropertyDescriptor(item.DefaultValues, pd.Name, attributes, metaEnvironment));
                    }
                }
                foreach (var itemInner in itemList)
                {
                    fullItemList.Add(itemInner);
                }
            }
            // A value that is not a MetaProperty yields an empty collection.
            return new PropertyDescriptorCollection(fullItemList.ToArray());
        }
        #endregion
    }
}
