/*
 * Wraps a MetaDefinitionSerializedItem for the grid, named after the item's runtime type name, and
 * stores the given environment. GetValue returns the wrapped item for any component, and
 * ServiceMetaDefinitionSerializedItemConverter renders it.
 */
using System;
using System.ComponentModel;
using CYVIVEX.Service;
using System.Diagnostics.CodeAnalysis;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceMetaDefinitionSerializedItemPropertyDescriptor : CYVIVEXPropertyDescriptor
    {
        private MetaDefinitionSerializedItem m_metaDefinitionSerializedItem;

        [ExcludeFromCodeCoverage]
        public ServiceMetaDefinitionSerializedItemPropertyDescriptor(MetaDefinitionSerializedItem mdsi, Attribute[] attrs, CYVIVEXEnvironment env) : base(mdsi.GetType().Name, attrs)
        {
            m_metaDefinitionSerializedItem = mdsi;
            this.Environment = env;
        }

        public override TypeConverter Converter
        {
            get
            {
                return new ServiceMetaDefinitionSerializedItemConverter();
            }
        }

        [ExcludeFromCodeCoverage]
        public override object GetValue(object component)
        {
            return this.m_metaDefinitionSerializedItem;
        }
    }
}
