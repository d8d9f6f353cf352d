/*
 * Content object whose metaclass is fetched by a fixed GUID through the environment's data
 * factory; without an environment no metaclass is returned.
 */
using System;
using CYVIVEX.Kernel;
using CYVIVEX.Content;

namespace CYVIVEX.Injection
{
    public class CYVIVEXModule : ContentClass
    {
        public static Guid METACLASS_UID = new Guid("A3491C8F-93BE-4DE0-8009-B83DAF2B7834");

        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {

            if (environment != null)
            {
                return environment?.CYVIVEXDataFactory().MetaClass(METACLASS_UID);
            }
            return null;
        }

    }
}
