namespace CYVIVEX.Content
{
    /// <summary>
    /// Log ids the content property classes use for logged exceptions and warnings.
    /// </summary>
    public static class LogLevel
    {
        public const int exception = 10091;
        public const int warning = 10092;
    }
}
