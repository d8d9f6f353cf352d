/*
 * Lets a property grid show an array of meta definitions as a count and expand it into one indexed
 * child per definition. The children's environment is read from the object that owns the array, so
 * it is present only when the grid's current instance is a MetaDefinitionSerializedItem.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceMetaDefinitionArrayConverter : ServiceExpandableObjectConverter
    {
        #region Display Formatting
        [ExcludeFromCodeCoverage]
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
        {
            if (destType == typeof(string) && value is MetaDefinition[])
            {
                MetaDefinition[] item = value as MetaDefinition[];
                // Two definitions give "2 MetaDefinitions(s)".
                return string.Format("{0} MetaDefinitions(s)", item.Length);
            }
            return base.ConvertTo(context, culture, value, destType);
        }
        #endregion

        #region Property creation
        [ExcludeFromCodeCoverage]
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
            List<PropertyDescriptor> itemList = new List<PropertyDescriptor>();

            CYVIVEXEnvironment environment;
            try
            {
                // For an instance of another type the "as" cast yields null and reading
                // Environment throws, which the catch turns into a null environment; a null
                // context ends the same way.
                environment = (context.Instance as MetaDefinitionSerializedItem).Environment;
            }
            catch
            {
                environment = null;
            }

            if (value is MetaDefinition[])
            {
                var counter = 0;
                foreach (MetaDefinition metaDef in value as MetaDefinition[])
                {
                    // Post-increment names the children "[0]", "[1]" and so on, in array order.
                    itemList.Add(new ServiceMetaDefinitionPropertyDescriptor(metaDef, string.Format("[{0}]", counter++), attributes, environment));
                }
            }
            return new PropertyDescriptorCollection(itemList.ToArray());
        }
        #endregion
    }
}
