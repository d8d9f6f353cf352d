/*
 * Grid entry with the fixed name "MetaDefinitions XML". Its value is the text of the component
 * being inspected, and ServiceMetaDefinitionsXMLTextConverter renders it.
 */
using System;
using System.ComponentModel;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceMetaDefinitionsXMLTextPropertyDescriptor : CYVIVEXPropertyDescriptor
    {
        private string m_xmlText;

        /// <summary>
        /// The ref parameter only reads the caller's variable once. Later reassignments of that
        /// variable are not seen by this descriptor.
        /// </summary>
        public ServiceMetaDefinitionsXMLTextPropertyDescriptor(ref string xmlText, Attribute[] attrs) : base("MetaDefinitions XML", attrs)
        {
            m_xmlText = xmlText;
        }

        public override TypeConverter Converter
        {
            get
            {
                return new ServiceMetaDefinitionsXMLTextConverter();
            }
        }

        public override object GetValue(object component)
        {
            // Returns the component's own ToString, not the text given to the constructor. A null
            // component throws.
            return component.ToString();
        }

        public override void SetValue(object component, object value)
        {
            base.SetValue(component, value);
        }

        private static object GetPropValue(object src, string propName)
        {
            return src.GetType().GetProperty(propName).GetValue(src, null);
        }
    }
}
