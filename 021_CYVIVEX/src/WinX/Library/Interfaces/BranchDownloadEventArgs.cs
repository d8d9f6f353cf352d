using CYVIVEX.Kernel.Logging;

namespace CYVIVEX.WinX.Library.Interfaces
{
    /// <summary>
    /// The branch whose download started or ended, the error it ended with (null on success) and
    /// the log of the download.
    /// </summary>
    public class BranchDownloadEventArgs
    {
        public IWinXContent RootContent { get; set; }

        public System.Exception Error { get; set; }

        public FileLogger FileLogger { get; set; }
    }
}
