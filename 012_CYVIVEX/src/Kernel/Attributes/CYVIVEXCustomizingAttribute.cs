/*
 * Abstract base for the customizing attributes: derived constructors set m_value, which the
 * read-only Value property exposes.
 */
namespace CYVIVEX.Kernel.Attributes
{
    using System;

    public abstract class CYVIVEXCustomizingAttribute : Attribute
    {
        protected bool m_value;

        protected CYVIVEXCustomizingAttribute()
        {
        }

        public bool Value
        {
            get
            {
                return this.m_value;
            }
        }
    }
}
