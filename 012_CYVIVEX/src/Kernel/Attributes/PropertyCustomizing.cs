/*
 * Property attribute storing its overrideable flag in the inherited m_value, read back through
 * Value.
 */
namespace CYVIVEX.Kernel.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyCustomizing : CYVIVEXCustomizingAttribute
    {
        public PropertyCustomizing(bool overrideable)
        {
            this.m_value = overrideable;
        }
    }
}
