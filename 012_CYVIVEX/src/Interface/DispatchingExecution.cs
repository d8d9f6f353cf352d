/*
 * An interface execution for dispatching, with a lookup of its system meta class and a DETAILS
 * text property.
 */
using System;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Interface
{
    public class DispatchingExecution : InterfaceExecution
    {
        /// <summary>
        /// Null for a null environment, otherwise the environment's dispatching system meta class.
        /// </summary>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
            {
                return environment.GetSystemMetaClass(SystemObjects.DISPATCHING);
            }
            return null;
        }


        /// <summary>
        /// Reads null, and ignores writes, when the object has no String property named DETAILS.
        /// </summary>
        public virtual String DETAILS
        {
            get
            {
                if (this.TryGetProperty("DETAILS", typeof(String), out BaseProperty prop))
                {
                    return ((Property<String>)prop).Value;
                }
                return null;
            }
            set
            {
                if (this.TryGetProperty("DETAILS", typeof(String), out BaseProperty prop))
                {
                    ((Property<String>)prop).Value = value;
                }
            }
        }
    }
}
