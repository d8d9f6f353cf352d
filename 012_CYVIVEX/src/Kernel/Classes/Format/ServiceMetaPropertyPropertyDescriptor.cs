/*
 * Wraps one service MetaProperty for the grid under a caller-chosen name and stores the
 * environment. GetValue returns the MetaProperty for any component, ServiceMetaPropertyConverter
 * renders it, and the grid description is the MetaProperty's own Description text.
 */
using System;
using System.ComponentModel;
using CYVIVEX.Service;
using System.Diagnostics.CodeAnalysis;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceMetaPropertyPropertyDescriptor : CYVIVEXPropertyDescriptor
    {
        private CYVIVEX.Service.MetaProperty m_metaPropertyContainer;

        [ExcludeFromCodeCoverage]
        public ServiceMetaPropertyPropertyDescriptor(CYVIVEX.Service.MetaProperty mpContainer, string name, Attribute[] attrs, CYVIVEXEnvironment env) : base(name, attrs)
        {
            this.m_metaPropertyContainer = mpContainer;
            this.Environment = env;
        }

        [ExcludeFromCodeCoverage]
        public override TypeConverter Converter
        {
            get
            {
                return new ServiceMetaPropertyConverter();
            }
        }

        [ExcludeFromCodeCoverage]
        public override string Description
        {
            get
            {
                // A null Description becomes an empty string. A null container is not guarded and
                // throws here.
                if (m_metaPropertyContainer.Description == null) return "";
                return m_metaPropertyContainer.Description;
            }
        }

        [ExcludeFromCodeCoverage]
        public override object GetValue(object component)
        {
            return this.m_metaPropertyContainer;
        }
    }
}
