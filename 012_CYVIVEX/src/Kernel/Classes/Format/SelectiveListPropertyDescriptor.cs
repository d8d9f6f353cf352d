/*
 * Exposes one SelectiveList as a read-only grid property named after its runtime type name. Unlike
 * the sibling descriptors, the description is the list's own Description member rather than its
 * ToString. GetValue returns the stored list for any component.
 */
using System;
using System.ComponentModel;
using static CYVIVEX.Format.TypeConverters;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class SelectiveListPropertyDescriptor : CYVIVEXPropertyDescriptor
    {
        private SelectiveList m_selectiveList;

        public SelectiveListPropertyDescriptor(SelectiveList sl, Attribute[] attrs) : base(sl.GetType().Name, attrs)
        {
            this.m_selectiveList = sl;
        }

        public override TypeConverter Converter
        {
            get
            {
                return new SelectiveListConverter();
            }
        }

        public override string Description
        {
            get
            {
                return m_selectiveList.Description;
            }
        }

        public override object GetValue(object component)
        {
            return this.m_selectiveList;
        }
    }
}
