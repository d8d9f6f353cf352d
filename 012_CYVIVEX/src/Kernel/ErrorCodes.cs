namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Log and assertion ids of the view item specializations.
    /// </summary>
    public static class CYVIVEXError
    {
        public const int ViewItemSpecializationAddElementContentObjectNull = 12030;
        public const int ViewItemSpecializationAddElementElementObjectNull = 12031;
        public const int ViewItemSpecializationAddElementBadSetting = 12032;
        public const int ViewItemSpecializationTargetMetaClassDefinedMetaClassNull = 12033;
        public const int ViewItemSpecializationTargetMetaClass = 12034;
    }

    /// <summary>
    /// Log ids of the content property classes.
    /// </summary>
    public static class ErrorCodes
    {
        public const int ConvertToUnitValueFailed = 10088;

        // Log ids of the classic data layer's initializers and maintenance (008).
        public const int ERROR_CYVIVEX_SYSTEMSETTINGSINITIALIZE_INITIALIZESYSTEMSETTINGS = 5231;
        public const int ERROR_CYVIVEX_SYSTEMSETTINGSINITIALIZE_INITIALIZESYSTEMSTRINGS = 5232;
        public const int ERROR_CYVIVEX_SYSTEMSETTINGSINITIALIZE_INITIALIZEDATETIMEFORMAT = 5233;
        public const int ERROR_CYVIVEX_SYSTEMSETTINGSINITIALIZE_INITIALIZEFILEPATH = 5234;
        public const int ERROR_CYVIVEX_SYSTEMOBJECTSINITIALIZER_GETSYSTEMOBJECTS = 5235;
        public const int ERROR_CYVIVEX_DBMAINTENANCEMANAGER_PERFORMDATABASECLEANUP = 5236;
    }

    /// <summary>
    /// Assertion ids of the linking (reference resolution) code.
    /// </summary>
    public static class ErrorBase
    {
        public enum ErrorCode
        {
            LinkingEnvironemntNotInitialized = 10089,
            LinkingMetaTargetClassNull = 10090
        }
    }
}
