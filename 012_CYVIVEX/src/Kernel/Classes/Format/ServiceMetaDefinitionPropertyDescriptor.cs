/*
 * Wraps one service MetaDefinition for the grid under a caller-chosen name and stores the
 * environment. GetValue returns the definition for any component, ServiceMetaDefinitionConverter
 * renders it, and the description is its DisplayString.
 */
using System;
using System.ComponentModel;
using CYVIVEX.Service;
using System.Diagnostics.CodeAnalysis;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceMetaDefinitionPropertyDescriptor : CYVIVEXPropertyDescriptor
    {
        private MetaDefinition m_metaDefinitionContainer;

        [ExcludeFromCodeCoverage]
        public ServiceMetaDefinitionPropertyDescriptor(MetaDefinition mdContainer, string name, Attribute[] attrs, CYVIVEXEnvironment env) : base(name, attrs)
        {
            m_metaDefinitionContainer = mdContainer;
            this.Environment = env;
        }

        [ExcludeFromCodeCoverage]
        public override TypeConverter Converter
        {
            get
            {
                return new ServiceMetaDefinitionConverter();
            }
        }

        [ExcludeFromCodeCoverage]
        public override string Description
        {
            get
            {
                // A null DisplayString becomes an empty string. A null container is not guarded,
                // so reading Description then throws NullReferenceException.
                if (m_metaDefinitionContainer.DisplayString == null) return "";
                return m_metaDefinitionContainer.DisplayString;
            }
        }

        [ExcludeFromCodeCoverage]
        public override object GetValue(object component)
        {
            return this.m_metaDefinitionContainer;
        }
    }
}
