/*
 * Property attribute holding one PropertyScopes value, which its constructor stores in m_scope and
 * the read-only Value property returns unchanged.
 */
namespace CYVIVEX.Kernel.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyScope : Attribute
    {
        protected PropertyScopes m_scope;

        public PropertyScope(PropertyScopes scope)
        {
            this.m_scope = scope;
        }

        public PropertyScopes Value
        {
            get
            {
                return this.m_scope;
            }
        }
    }
}
