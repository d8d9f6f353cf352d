/*
 * Wraps an array of service SelectiveItems for the grid under a caller-chosen name and stores the
 * environment. GetValue returns the array itself whatever component is passed.
 * ServiceSelectiveItemArrayConverter decides how the array is shown.
 */
using System;
using System.ComponentModel;
using CYVIVEX.Service;
using System.Diagnostics.CodeAnalysis;

namespace CYVIVEX.Kernel.Classes.Format
{
    using SelectiveItem = CYVIVEX.Service.SelectiveItem;

    internal class ServiceSelectiveItemArrayPropertyDescriptor : CYVIVEXPropertyDescriptor
    {
        private SelectiveItem[] m_selectiveItems;

        [ExcludeFromCodeCoverage]
        public ServiceSelectiveItemArrayPropertyDescriptor(SelectiveItem[] selItemsContainer, string name, Attribute[] attrs, CYVIVEXEnvironment env) : base(name, attrs)
        {
            m_selectiveItems = selItemsContainer;
            this.Environment = env;
        }

        [ExcludeFromCodeCoverage]
        public override TypeConverter Converter
        {
            get
            {
                return new ServiceSelectiveItemArrayConverter();
            }
        }

        [ExcludeFromCodeCoverage]
        public override object GetValue(object component)
        {
            return this.m_selectiveItems;
        }
    }
}
