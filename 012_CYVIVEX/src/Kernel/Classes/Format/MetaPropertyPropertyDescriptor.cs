/*
 * Exposes one MetaProperty as a read-only grid property named after the object's runtime type
 * name. GetValue returns the stored MetaProperty whatever component is passed,
 * MetaPropertyConverter renders it, and the description is the MetaProperty's ToString.
 */
using System;
using System.ComponentModel;
using static CYVIVEX.Format.TypeConverters;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class MetaPropertyPropertyDescriptor : CYVIVEXPropertyDescriptor
    {
        private MetaProperty m_metaProperty;

        public MetaPropertyPropertyDescriptor(MetaProperty mp, Attribute[] attrs) : base(mp.GetType().Name, attrs)
        {
            m_metaProperty = mp;
        }

        public override TypeConverter Converter
        {
            get
            {
                return new MetaPropertyConverter();
            }
        }

        public override string Description
        {
            get
            {
                return m_metaProperty.ToString();
            }
        }

        public override object GetValue(object component)
        {
            return this.m_metaProperty;
        }
    }
}
