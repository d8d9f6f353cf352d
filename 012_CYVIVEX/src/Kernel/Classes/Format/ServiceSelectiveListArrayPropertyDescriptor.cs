/*
 * Wraps an array of service SelectiveLists for the grid under a caller-chosen name and stores the
 * environment. GetValue returns the array itself whatever component is passed.
 * ServiceSelectiveListArrayConverter decides how the array is shown.
 */
using System;
using System.ComponentModel;
using CYVIVEX.Service;
using System.Diagnostics.CodeAnalysis;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceSelectiveListArrayPropertyDescriptor : CYVIVEXPropertyDescriptor
    {
        private CYVIVEX.Service.SelectiveList[] m_selectiveListsContainer;

        [ExcludeFromCodeCoverage]
        public ServiceSelectiveListArrayPropertyDescriptor(CYVIVEX.Service.SelectiveList[] selListsContainer, string name, Attribute[] attrs, CYVIVEXEnvironment env) : base(name, attrs)
        {
            this.m_selectiveListsContainer = selListsContainer;
            this.Environment = env;
        }

        [ExcludeFromCodeCoverage]
        public override TypeConverter Converter
        {
            get
            {
                return new ServiceSelectiveListArrayConverter();
            }
        }

        [ExcludeFromCodeCoverage]
        public override object GetValue(object component)
        {
            return this.m_selectiveListsContainer;
        }
    }
}
