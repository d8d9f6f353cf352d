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
