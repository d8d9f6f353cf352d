/*
 * Abstract base for the service-login content classes. It gives them a meta-class UID and static
 * helpers that match a MetaClass against that UID or fetch it from the environment's data factory;
 * null input gives false or null.
 */
using CYVIVEX.Content;
using System;

namespace CYVIVEX.Kernel
{
    public abstract class ServiceLogin : ContentClass
    {
        public static Guid METACLASS_UID = new Guid("f2ae4d3a-bc4e-4bc7-a808-ae2382a9c26a");

        protected ServiceLogin() : base() { }

        internal static bool IsSystemMetaClass(MetaClass metaClass)
        {
            if (metaClass != null)
            {
                return (metaClass.UID.Equals(METACLASS_UID));
            }
            return false;
        }

        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
            {
                return environment.CYVIVEXDataFactory().MetaClass(METACLASS_UID);
            }
            return null;
        }
    }
}
