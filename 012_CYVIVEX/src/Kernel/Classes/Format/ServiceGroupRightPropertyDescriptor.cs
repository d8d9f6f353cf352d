/*
 * Shows one GroupRight by resolving its GroupID to a user group through the environment's data
 * factory. Description and GetValue both do this lookup. If anything fails, both fall back to the
 * raw GroupRight: a null environment, a lookup that throws, or a null result.
 */
using System;
using System.ComponentModel;
using CYVIVEX.Service.DTO.V240;
using System.Diagnostics.CodeAnalysis;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceGroupRightPropertyDescriptor : CYVIVEXPropertyDescriptor
    {
        private GroupRight m_groupRightContainer;

        /// <summary>
        /// The name argument is not used; the property is named after the GroupRight's runtime type
        /// name.
        /// </summary>
        public ServiceGroupRightPropertyDescriptor(GroupRight gr, string name, Attribute[] attrs, CYVIVEXEnvironment env) : base(gr.GetType().Name, attrs)
        {
            m_groupRightContainer = gr;
            this.Environment = env;
        }

        public override TypeConverter Converter
        {
            get
            {
                return new ServiceGroupRightConverter();
            }
        }

        public override string ToString()
        {
            // The base ToString returns Description, so this prints the looked-up group
            // description when the lookup succeeds.
            return base.ToString();
        }

        public override string Description
        {
            get
            {
                try
                {
                    return this.Environment.CYVIVEXDataFactory().GetBaseObject(UserGroup.SystemMetaClass(Environment), m_groupRightContainer.GroupID).Description;
                }
                catch
                {

                }
                return m_groupRightContainer.ToString();
            }
        }

        /// <summary>
        /// On success this returns a string rather than the GroupRight. For example, a group
        /// described as "Editors" gives "Editors (" + the UserRights text of Right + ")". Callers
        /// can therefore get either type back.
        /// </summary>
        public override object GetValue(object component)
        {
            BaseClass b = null;
            try
            {
                b = Environment.CYVIVEXDataFactory().GetBaseObject(UserGroup.SystemMetaClass(Environment), m_groupRightContainer.GroupID);

                return string.Format("{0} ({1})", b.Description, ((UserRights)(m_groupRightContainer.Right)).ToString());

            }
            catch
            {
            }
            return m_groupRightContainer;
        }

    }
}
