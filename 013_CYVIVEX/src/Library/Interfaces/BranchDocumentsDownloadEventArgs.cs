/*
 * Reports branch document download progress as downloaded and total counts, together with a file
 * logger.
 */
using CYVIVEX.Kernel.Logging;

namespace CYVIVEX.Library.Interfaces
{
    public class BranchDocumentsDownloadEventArgs
    {
        public int DocumentsDownloaded { get; set; }

        public int DocumentsToDownload { get; set; }

        public FileLogger FileLogger { get; set; }
    }
}
