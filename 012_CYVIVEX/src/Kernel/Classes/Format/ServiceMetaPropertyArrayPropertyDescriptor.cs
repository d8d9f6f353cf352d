/*
 * Wraps an array of service MetaProperties for the grid under the fixed name "MetaProperties"; the
 * name argument is not used. The environment is stored, GetValue returns the array for any
 * component, and ServiceMetaPropertyArrayPropertyConverter renders it.
 */
using System;
using System.ComponentModel;
using CYVIVEX.Service;
using System.Diagnostics.CodeAnalysis;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceMetaPropertyArrayPropertyDescriptor : CYVIVEXPropertyDescriptor
    {
        private CYVIVEX.Service.MetaProperty[] m_metaPropertiesContainer;

        [ExcludeFromCodeCoverage]
        public ServiceMetaPropertyArrayPropertyDescriptor(CYVIVEX.Service.MetaProperty[] metaPropertiesContainer, string name, Attribute[] attrs, CYVIVEXEnvironment env) : base("MetaProperties", attrs)
        {
            m_metaPropertiesContainer = metaPropertiesContainer;
            this.Environment = env;
        }

        [ExcludeFromCodeCoverage]
        public override TypeConverter Converter
        {
            get
            {
                return new ServiceMetaPropertyArrayPropertyConverter();
            }
        }

        [ExcludeFromCodeCoverage]
        public override object GetValue(object component)
        {
            return this.m_metaPropertiesContainer;
        }
    }
}
