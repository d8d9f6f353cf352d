namespace CYVIVEX.Kernel.Content
{
    /// <summary>
    /// Holds the content logger the logging set-up installs.
    /// </summary>
    public sealed class ContentLoggerHolder
    {
        private static readonly ContentLoggerHolder s_instance = new ContentLoggerHolder();

        private ContentLoggerHolder()
        {
        }

        public static ContentLoggerHolder Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// The installed logger; null until the logging set-up has run.
        /// </summary>
        public IContentLogger MyContentLogger { get; set; }
    }
}
