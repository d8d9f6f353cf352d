using CYVIVEX.Kernel.Logging;

namespace CYVIVEX.WinX.Library.Classes
{
    /// <summary>
    /// Progress of the document download of a branch: DocumentsDownloaded of DocumentsToDownload.
    /// </summary>
    public class BranchDocumentsDownloadEventArgs
    {
        public int DocumentsDownloaded { get; set; }

        public int DocumentsToDownload { get; set; }

        public FileLogger FileLogger { get; set; }
    }
}
