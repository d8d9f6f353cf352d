/*
 * Wraps a GroupRight array for the grid under the fixed name "GroupRights". The name parameter is
 * not used. The environment is stored, and GetValue returns the array itself for any component.
 * Description is not overridden, so ToString falls back to the base descriptor's description.
 */
using System;
using System.ComponentModel;
using CYVIVEX.Service.DTO.V240;
using System.Diagnostics.CodeAnalysis;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceGroupRightArrayPropertyDescriptor : CYVIVEXPropertyDescriptor
    {
        private GroupRight[] m_groupRightsContainer;

        [ExcludeFromCodeCoverage]
        public ServiceGroupRightArrayPropertyDescriptor(GroupRight[] groupRightsContainer, string name, Attribute[] attrs, CYVIVEXEnvironment env) : base("GroupRights", attrs)
        {
            m_groupRightsContainer = groupRightsContainer;
            this.Environment = env;
        }

        [ExcludeFromCodeCoverage]
        public override TypeConverter Converter
        {
            get
            {
                return new ServiceGroupRightArrayConverter();
            }
        }

        [ExcludeFromCodeCoverage]
        public override object GetValue(object component)
        {
            return this.m_groupRightsContainer;
        }
    }
}
