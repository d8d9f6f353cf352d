/*
 * Method attribute storing its allowOverride flag in the inherited m_value, exposed through Value.
 */
namespace CYVIVEX.Kernel.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Method)]
    public class MethodCustomizing : CYVIVEXCustomizingAttribute
    {
        public MethodCustomizing(bool allowOverride)
        {
            this.m_value = allowOverride;
        }
    }
}
