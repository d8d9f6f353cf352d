/*
 * Wraps one service SelectiveList for the grid under a caller-chosen name and stores the
 * environment. GetValue returns the list for any component, ServiceSelectiveListConverter renders
 * it, and Description, and with it ToString, is the list's ToString.
 */
using System;
using System.ComponentModel;
using CYVIVEX.Service;
using System.Diagnostics.CodeAnalysis;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceSelectiveListPropertyDescriptor : CYVIVEXPropertyDescriptor
    {
        private CYVIVEX.Service.SelectiveList m_selectiveList;

        [ExcludeFromCodeCoverage]
        public ServiceSelectiveListPropertyDescriptor(CYVIVEX.Service.SelectiveList slContainer, string name, Attribute[] attrs, CYVIVEXEnvironment env) : base(name, attrs)
        {
            m_selectiveList = slContainer;
            Environment = env;
        }

        [ExcludeFromCodeCoverage]
        public override TypeConverter Converter
        {
            get
            {
                return new ServiceSelectiveListConverter();
            }
        }

        [ExcludeFromCodeCoverage]
        public override string Description
        {
            get
            {
                // A null list is not guarded here, so Description throws NullReferenceException.
                return this.m_selectiveList.ToString();
            }
        }

        [ExcludeFromCodeCoverage]
        public override object GetValue(object component)
        {
            return this.m_selectiveList;
        }
    }
}
