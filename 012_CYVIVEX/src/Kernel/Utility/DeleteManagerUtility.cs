/*
 * Supplies fixed deletion-related values as static read-only properties: the strings soft-deletion
 * and hard-deletion and two Guids, each getter building its value anew on every call.
 */
using System;
namespace CYVIVEX.Kernel.Utility
{
    public static class DeleteManagerUtility
    {
        public static string SOFTDELETION
        {
            get
            {
                return "soft-deletion";
            }
        }
        public static string HARDDELETION
        {
            get
            {
                return "hard-deletion";
            }
        }
        /// <summary>
        /// Each read parses the literal into a new Guid, so callers get equal values but never a
        /// shared instance.
        /// </summary>
        public static Guid DELETE_CONFIG_METACLASS_UID
        {
            get
            {
                return new Guid("11577d11-ba6a-4c4f-a7ca-59fc3aef4f1d");
            }
        }

        public static Guid SERVICE_LOG
        {
            get
            {
                return new Guid("e44a8b2e-9d9f-45ea-999c-587a1e20c7cf");
            }
        }
    }
}
