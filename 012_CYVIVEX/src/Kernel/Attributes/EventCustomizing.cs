/*
 * Method attribute storing its overrideable flag in the inherited m_value, exposed through Value.
 */
namespace CYVIVEX.Kernel.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Method)]
    public class EventCustomizing : CYVIVEXCustomizingAttribute
    {
        public EventCustomizing(bool overrideable)
        {
            this.m_value = overrideable;
        }
    }
}
