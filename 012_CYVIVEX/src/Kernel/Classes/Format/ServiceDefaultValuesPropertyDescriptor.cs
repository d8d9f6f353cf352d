/*
 * Wraps a service DefaultValues object for the grid under a caller-chosen name and stores the
 * environment given to the constructor. Description, ToString and GetValue all read the same
 * container field. The protected DefaultValues property lets a subclass swap that field, which
 * changes both the shown text and the returned value.
 */
using System;
using System.ComponentModel;
using CYVIVEX.Service;
using System.Diagnostics.CodeAnalysis;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceDefaultValuesPropertyDescriptor : CYVIVEXPropertyDescriptor
    {
        private DefaultValues m_defaultValues;

        [ExcludeFromCodeCoverage]
        public ServiceDefaultValuesPropertyDescriptor(DefaultValues dvContainer, string name, Attribute[] attrs, CYVIVEXEnvironment env) : base(name, attrs)
        {
            m_defaultValues = dvContainer;
            this.Environment = env;
        }

        [ExcludeFromCodeCoverage]
        public override TypeConverter Converter
        {
            get
            {
                return new ServiceDefaultValuesConverter();
            }
        }

        [ExcludeFromCodeCoverage]
        public override string Description
        {
            get
            {
                // A null container gives an empty description instead of throwing on ToString.
                if (m_defaultValues is null) return "";

                return m_defaultValues.ToString();
            }
        }

        /// <summary>
        /// Repeats the base class answers for IsReadOnly and PropertyType, so the grid still sees a
        /// read-only string property here.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public override bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        [ExcludeFromCodeCoverage]
        public override Type PropertyType
        {
            get
            {
                return typeof(string);
            }
        }

        [ExcludeFromCodeCoverage]
        protected DefaultValues DefaultValues
        {
            get
            {
                return this.m_defaultValues;
            }
            set
            {
                this.m_defaultValues = value;
            }
        }

        [ExcludeFromCodeCoverage]
        public override object GetValue(object component)
        {
            return this.m_defaultValues;
        }


        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            // Same as the base ToString: the grid text is Description, which is empty when no
            // container is set.
            return this.Description;
        }
    }
}
