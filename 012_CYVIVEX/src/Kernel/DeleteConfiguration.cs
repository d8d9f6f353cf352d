/*
 * Ties the delete manager's configuration content class to a fixed meta class UID: it looks that
 * meta class up through an environment's data factory and tests whether a given meta class is it.
 */
using System;
using CYVIVEX.Content;
using CYVIVEX.Kernel.Utility;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Configuration object of the delete manager (soft or hard deletion).
    /// </summary>
    public class DeleteConfiguration : ContentClass
    {
        public static Guid METACLASS_UID = DeleteManagerUtility.DELETE_CONFIG_METACLASS_UID;

        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            // A null environment gives null and does not throw.
            return environment == null ? null : environment.CYVIVEXDataFactory().MetaClass(METACLASS_UID);
        }

        internal static bool IsSystemMetaClass(MetaClass metaClass)
        {
            return metaClass != null && metaClass.UID.Equals(METACLASS_UID);
        }
    }
}
