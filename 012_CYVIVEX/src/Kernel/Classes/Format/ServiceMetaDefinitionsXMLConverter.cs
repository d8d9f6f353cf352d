/*
 * Treats a string property as meta-definition XML and parses the text every time the grid asks for
 * a label or for children; nothing is cached between calls. ConvertTo shows how many definitions
 * and selective lists the XML holds. GetProperties shows the parsed bundle as an expandable child,
 * followed by the raw text.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceMetaDefinitionsXMLConverter : ServiceExpandableObjectConverter
    {
        #region Display Formatting
        [ExcludeFromCodeCoverage]
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
        {
            if (destType == typeof(string) && value is string)
            {
                string item = value as string;
                CYVIVEX.Service.MetaDefinitionSerializedItem metaItem = null;
                try
                {
                    // Any exception from the deserializer is swallowed, which leaves metaItem
                    // null.
                    metaItem = CYVIVEXSerializer.DeSerializeMetaDefinitionXMLItem(item);
                }
                catch (System.Exception) { }
                if (metaItem != null)
                {
                    // The parsed result is rebuilt as a new MetaDefinitionSerializedItem from null
                    // as its first argument plus the parsed definitions, selective lists and admin
                    // tag.
                    MetaDefinitionSerializedItem mdsi = new MetaDefinitionSerializedItem(null, metaItem.MetaDefinitions, metaItem.SelectiveLists, metaItem.AdminInfoTag);
                    if (mdsi != null)
                    {
                        var metaDefCount = 0;
                        var selectiveListsCount = 0;

                        if (mdsi.MetaDefinitions != null)
                        {
                            metaDefCount = mdsi.MetaDefinitions.Length;
                        }
                        if (mdsi.SelectiveLists != null)
                        {
                            selectiveListsCount = mdsi.SelectiveLists.Length;
                        }
                        // XML holding two definitions and one selective list shows as "2
                        // MetaDefinition(s), 1 SelectiveList(s)"; missing arrays count as zero.
                        return string.Format("{0} MetaDefinition(s), {1} SelectiveList(s)", metaDefCount, selectiveListsCount);
                    }
                }
                // When parsing fails or returns null, the label is empty.
                return "";
            }
            return base.ConvertTo(context, culture, value, destType);
        }
        #endregion

        #region Property Generation
        [ExcludeFromCodeCoverage]
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
            List<PropertyDescriptor> itemList = new List<PropertyDescriptor>();
            if (value is string)
            {
                string item = value as string;
                // As in ConvertTo, parse failures are swallowed here, so an unparsable string
                // shows only the raw text child.
                CYVIVEX.Service.MetaDefinitionSerializedItem metaItem = null;
                try
                {
                    metaItem = CYVIVEXSerializer.DeSerializeMetaDefinitionXMLItem(item);
                }
                catch (System.Exception) { }

                if (metaItem != null)
                {
                    MetaDefinitionSerializedItem mdsi = new MetaDefinitionSerializedItem(null, metaItem.MetaDefinitions, metaItem.SelectiveLists, metaItem.AdminInfoTag);
                    // Unlike ConvertTo, this path passes the environment fetched from the grid to
                    // the bundle's descriptor.
                    CYVIVEXEnvironment env = fetchGridEnvironment(context);
                    itemList.Add(new ServiceMetaDefinitionSerializedItemPropertyDescriptor(mdsi, attributes, env));
                }
                // The text descriptor takes the string by reference and is placed after the bundle
                // row.
                itemList.Add(new ServiceMetaDefinitionsXMLTextPropertyDescriptor(ref item, attributes));
            }
            return new PropertyDescriptorCollection(itemList.ToArray());
        }
        #endregion
    }
}
