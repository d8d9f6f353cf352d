/*
 * Content object describing a live-value server. Its metaclass comes from the environment's system
 * metaclass table. Its URL, active flag, update interval and linked service login are read and
 * written through named properties of the content record. Each getter falls back to a default
 * (null, false or 0) when its property cannot be read, so an unset value looks the same as a
 * stored default.
 */
using System;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Kernel.Logging;

namespace CYVIVEX.Interface.LiveValues
{
    public class LiveValueServer : ContentClass
    {

        #region Metaclass

        /// <summary>
        /// Get the associated metaclass
        /// </summary>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {

            if (environment != null)
            {
                // Looked up in the environment's system metaclass table; without an environment
                // the result is null.
                return environment.GetSystemMetaClass(SystemObjects.LIVEVALUE_SERVER);
            }
            
            return null;
        }

        #endregion


        #region accessors

        public virtual String URL
        {

            get
            {
                String value;
                if (TryGetPropertyValue<String>("URL", out value))
                {
                    return value;
                }
                return null;
            }
            set
            {
                TrySetPropertyValue<String>("URL", value);

            }
        }


        public virtual Boolean ACTIVE
        {

            get
            {
                Boolean value;
                if (TryGetPropertyValue<Boolean>("ACTIVE", out value))
                {
                    return value;
                }
                return false;
            }
            set
            {
                TrySetPropertyValue<Boolean>("ACTIVE", value);

            }
        }
        
        public virtual Int32 UPDATE_INTERVAL
        {

            get
            {
                Int32 value;
                if (TryGetPropertyValue<Int32>("UPDATE_INTERVAL", out value))
                {
                    return value;
                }
                return 0;
            }
            set
            {
                TrySetPropertyValue<Int32>("UPDATE_INTERVAL", value);

            }
        }

        /// <summary>
        /// Resolves the object linked under SERVICE_LOGIN; a missing link or a linked object of
        /// another type reads as null.
        /// </summary>
        public virtual CYVIVEX.Kernel.ServiceLogin ServiceLogin
        {

            get
            {

                return GetLinkedObject("SERVICE_LOGIN") as CYVIVEX.Kernel.ServiceLogin;

            }
            set
            {
                SetLinkedObject("SERVICE_LOGIN", value);
            }

        }




        #endregion

    }

}
