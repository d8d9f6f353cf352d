/*
 * Wraps one service SelectiveItem for the grid under a caller-chosen name and stores the
 * environment. GetValue returns the item for any component, ServiceSelectiveItemConverter renders
 * it, and the description is the Value of the item's Description object.
 */
using System;
using System.ComponentModel;
using CYVIVEX.Service;
using System.Diagnostics.CodeAnalysis;

namespace CYVIVEX.Kernel.Classes.Format
{
    using SelectiveItem = CYVIVEX.Service.SelectiveItem;

    internal class ServiceSelectiveItemPropertyDescriptor : CYVIVEXPropertyDescriptor
    {
        private SelectiveItem m_selectiveItem;

        [ExcludeFromCodeCoverage]
        public ServiceSelectiveItemPropertyDescriptor(SelectiveItem siContainer, string name, Attribute[] attrs, CYVIVEXEnvironment env) : base(name, attrs)
        {
            m_selectiveItem = siContainer;
            Environment = env;
        }

        [ExcludeFromCodeCoverage]
        public override TypeConverter Converter
        {
            get
            {
                return new ServiceSelectiveItemConverter();
            }
        }

        [ExcludeFromCodeCoverage]
        public override string Description
        {
            get
            {
                // Both levels can be null: the Description object itself or its Value. Either case
                // gives an empty string. A null item is not guarded and throws.
                if (m_selectiveItem.Description is null || m_selectiveItem.Description.Value is null) return "";
                return m_selectiveItem.Description.Value;
            }
        }

        [ExcludeFromCodeCoverage]
        public override object GetValue(object component)
        {
            return this.m_selectiveItem;
        }
    }
}
