/*
 * Declares an attribute type that is a plain ContentClass subclass with nothing of its own; its
 * constructor only calls the base constructor.
 */
using CYVIVEX.Content;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Kernel.Logging;

namespace CYVIVEX.Kernel
{
    public class BaseAttribute : ContentClass
    {
        #region Construction and Destruction ------------------------------------------------------
        public BaseAttribute() : base()
        {
        }
        #endregion Construction and Destruction
    }
}
