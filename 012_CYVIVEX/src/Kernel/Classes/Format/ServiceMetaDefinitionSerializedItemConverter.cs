/*
 * Shows a serialized bundle of meta definitions and selective lists as two counts, and expands its
 * two arrays with custom descriptors. Both array descriptors receive the item's own Environment,
 * so their children do not depend on the grid context for it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceMetaDefinitionSerializedItemConverter : ServiceExpandableObjectConverter
    {
        [ExcludeFromCodeCoverage]
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is MetaDefinitionSerializedItem)
            {
                var item = value as MetaDefinitionSerializedItem;
                // Null arrays count as zero: three definitions and no SelectiveLists array give "3
                // MetaDefinition(s), 0 SelectiveList(s)".
                var metaDefCount = 0;
                var selectiveListsCount = 0;

                if (item.MetaDefinitions != null)
                {
                    metaDefCount = item.MetaDefinitions.Length;
                }
                if (item.SelectiveLists != null)
                {
                    selectiveListsCount = item.SelectiveLists.Length;
                }
                return string.Format("{0} MetaDefinition(s), {1} SelectiveList(s)", metaDefCount, selectiveListsCount);
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        #region Property creation
        [ExcludeFromCodeCoverage]
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection attrProps;
            // The two array types passed to the inherited filter are the ones the loop below
            // rebuilds from attrProps with their own descriptors.
            var itemList = new List<PropertyDescriptor>(GetFilteredProperties(context, value, attributes, new[] { typeof(MetaDefinition[]), typeof(CYVIVEX.Service.SelectiveList[]) }, out attrProps));
            if (value is MetaDefinitionSerializedItem)
            {
                var item = value as MetaDefinitionSerializedItem;
                foreach (PropertyDescriptor pd in attrProps)
                {
                    // Because of the else-if, a property that could hold both array types, such as
                    // one typed object, gets only the MetaDefinition array descriptor.
                    if (pd.PropertyType.IsAssignableFrom(typeof(MetaDefinition[])))
                    {
                        itemList.Add(new ServiceMetaDefinitionArrayPropertyDescriptor(item.MetaDefinitions, pd.Name, attributes, item.Environment));
                    }
                    else if (pd.PropertyType.IsAssignableFrom(typeof(CYVIVEX.Service.SelectiveList[])))
                    {
                        itemList.Add(new ServiceSelectiveListArrayPropertyDescriptor(item.SelectiveLists, pd.Name, attributes, item.Environment));
                    }
                }
            }
            return new PropertyDescriptorCollection(itemList.ToArray());
        }
        #endregion
    }
}
