/*
 * Static registry of shared services that the host assigns and other code reads through Kernel.
 * Only FileUtils and LogConfig get defaults, which the static constructor creates before any
 * member is first accessed, so a later assignment replaces them.
 */
namespace CYVIVEX.Kernel
{
    using CYVIVEX.Kernel.File;
    using CYVIVEX.Kernel.Logging;
    using CYVIVEX.WinX.Library.Interfaces;
    using CYVIVEX.WinX.Library.Interfaces.Utils;

    public static class Kernel
    {
        static Kernel()
        {
            if (FileUtils == null)
                FileUtils = new FileUtils();
            if (LogConfig == null)
                LogConfig = new LogConfig();
        }

        public static IFileUtils FileUtils { get; set; }
        public static ILogConfig LogConfig { get; set; }

        public static IAuthenticationManager AuthenticationManager { get; set; }
        public static IOfflineSyncManager OfflineSyncManager { get; set; }
        public static IDataProvider DataProvider { get; set; }
        /// <summary>
        /// Computed from DataProvider on every read and not stored, so it follows a replaced
        /// provider and stays null until one is set.
        /// </summary>
        public static CYVIVEX.Kernel.Classification.IClassificationManager ClassificationManager
        {
            get
            {
                if (DataProvider != null)
                {
                    return DataProvider.GetClassificationManager();
                }
                return null;
            }
        }

        public static IMROManager MROManager { get; set; }
        public static IUnlockManager UnlockManager { get; set; }
        public static IHashUtils HashUtils { get; set; }
        public static IPlatformUtils PlatformUtils { get; set; }
        public static IContentLinkManager ContentLinkManager { get; set; }
    }
}
