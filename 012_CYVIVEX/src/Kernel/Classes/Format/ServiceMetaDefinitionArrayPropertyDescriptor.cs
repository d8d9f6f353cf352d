/*
 * Wraps an array of service MetaDefinitions for the grid under a caller-chosen name and stores the
 * environment. GetValue returns the array itself for any component, and
 * ServiceMetaDefinitionArrayConverter renders it.
 */
using System;
using System.ComponentModel;
using CYVIVEX.Service;
using System.Diagnostics.CodeAnalysis;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceMetaDefinitionArrayPropertyDescriptor : CYVIVEXPropertyDescriptor
    {
        private MetaDefinition[] m_metaDefinitionsContainer;

        [ExcludeFromCodeCoverage]
        public ServiceMetaDefinitionArrayPropertyDescriptor(MetaDefinition[] metadefinitionsContainer, string name, Attribute[] attrs, CYVIVEXEnvironment env) : base(name, attrs)
        {
            m_metaDefinitionsContainer = metadefinitionsContainer;
            this.Environment = env;
        }

        [ExcludeFromCodeCoverage]
        public override TypeConverter Converter
        {
            get
            {
                return new ServiceMetaDefinitionArrayConverter();
            }
        }

        /// <summary>
        /// Description is not taken from the array contents. It comes from the base descriptor,
        /// that is, from a DescriptionAttribute among the attributes passed in.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public override string Description
        {
            get
            {
                return base.Description;
            }
        }

        [ExcludeFromCodeCoverage]
        public override object GetValue(object component)
        {
            return this.m_metaDefinitionsContainer;
        }
    }
}
