/*
 * Wraps a QueryItem for the grid. The property name is the item's runtime type name, GetValue
 * hands back the stored QueryItem for any component, the description is the item's ToString, and
 * QueryItemConverter renders it.
 */
using System;
using System.ComponentModel;
using static CYVIVEX.Format.TypeConverters;

namespace CYVIVEX.Kernel.Classes.Format
{
    /// <summary>
    /// Custom PropertyDescriptor for a QueryItems. 
    /// </summary>
    internal class QueryItemPropertyDescriptor : CYVIVEXPropertyDescriptor
    {
        private QueryItem m_queryItem;

        public QueryItemPropertyDescriptor(QueryItem qi, Attribute[] attrs) : base(qi.GetType().Name, attrs)
        {
            m_queryItem = qi;
        }

        public override TypeConverter Converter
        {
            get
            {
                return new QueryItemConverter();
            }
        }

        public override string Description
        {
            get
            {
                return m_queryItem.ToString();
            }
        }

        public override object GetValue(object component)
        {
            return this.m_queryItem;
        }
    }
}
