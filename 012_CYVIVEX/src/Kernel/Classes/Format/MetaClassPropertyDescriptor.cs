/*
 * Exposes one MetaClass as a read-only grid property named after the object's runtime type name.
 * GetValue ignores the component it is given and returns the stored MetaClass, which
 * MetaClassConverter renders; the description is the MetaClass's own ToString.
 */
using System;
using System.ComponentModel;
using static CYVIVEX.Format.TypeConverters;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class MetaClassPropertyDescriptor : CYVIVEXPropertyDescriptor
    {
        private MetaClass m_metaClassContainer;

        public MetaClassPropertyDescriptor(MetaClass mc, Attribute[] attrs) : base(mc.GetType().Name, attrs)
        {
            m_metaClassContainer = mc;
        }

        /// <summary>
        /// A new converter instance is created on every read.
        /// </summary>
        public override TypeConverter Converter
        {
            get
            {
                return new MetaClassConverter();
            }
        }

        public override string Description
        {
            get
            {
                return m_metaClassContainer.ToString();
            }
        }

        public override object GetValue(object component)
        {
            return this.m_metaClassContainer;
        }
    }
}
