using System;

namespace CYVIVEX.Kernel.Classes.Format
{
    /// <summary>
    /// Value access of the read-only grid descriptors: a descriptor stands for the component it is
    /// shown for, and nothing can be written or reset.
    /// </summary>
    internal partial class CYVIVEXPropertyDescriptor
    {
        public override Type ComponentType
        {
            get
            {
                return typeof(object);
            }
        }

        /// <summary>
        /// The component itself; derived descriptors return the part of it they show.
        /// </summary>
        public override object GetValue(object component)
        {
            return component;
        }

        /// <summary>
        /// Read-only: the value is not changed.
        /// </summary>
        public override void SetValue(object component, object value)
        {
        }

        /// <summary>
        /// Read-only (CanResetValue is false): nothing to reset.
        /// </summary>
        public override void ResetValue(object component)
        {
        }
    }
}
