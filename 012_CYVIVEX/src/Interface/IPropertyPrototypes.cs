using System;

namespace CYVIVEX.Interface
{
    /// <summary>
    /// Names of the interface administration properties (as defined by the interfacing system definitions).
    /// </summary>
    public static class IPropertyPrototypes
    {
        public const String UPDATE_INTERVAL = "UPDATE_INTERVAL";
        public const String LAST_SCAN = "LAST_SCAN";
        public const String CONFIG = "CONFIG";
        public const String ROOT_NODES = "ROOT_NODES";
        public const String ENABLE_EXTENSIVE_LOGGING = "ENABLE_EXTENSIVE_LOGGING";
        public const String INTERFACE_EXECUTION_STATUS = "INTERFACE_EXECUTION_STATUS";
        public const String INTERFACE_UPDATE_TYPE = "INTERFACE_UPDATE_TYPE";
    }
}
