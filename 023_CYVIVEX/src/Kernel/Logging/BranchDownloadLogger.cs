using PCLStorage;
using System;
using CYVIVEX.Kernel;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.SyncHandler;

namespace CYVIVEX.Kernel.Logging
{
    public abstract class BranchDownloadLogArgs : EventArgs
    {
        public Guid BranchId { get; set; }
        public bool Success { get; set; }
    }

    public class BranchHierarchyLogArgs : BranchDownloadLogArgs
    {
        public string[] BranchTexts { get; set; }
    }

    public class BranchDocumentLogArgs : BranchDownloadLogArgs
    {
        public Guid DocumentId { get; set; }
        public string[] DocumentTexts { get; set; }
    }

    public class BranchFinishLogArgs : BranchDownloadLogArgs
    {
        public int DocumentsDownloaded { get; set; }
        public int DocumentsToDownload { get; set; }
    }

    /// <summary>
    /// Filelogger for Branch downloads. Logs all Documents that have been downloaded as part of the associated branch.
    /// </summary>
    public class BranchDownloadLogger : BaseSyncLogger
    {
        /// <summary>
        /// Caps the length of the branch text used in the file name. For example, a 120-character
        /// display string is cut to its first 50 characters.
        /// </summary>
        private const int MAX_CONTENT_TEXT_LENGTH = 50;

        /// <summary>
        /// Guid of the branch the logger is bound to.
        /// </summary>
        public Guid BranchId { get; set; }

        /// <summary>
        /// Default constructor. Sets the target file from the branch texts.
        /// </summary>
        /// <param name="branchId">Guid of the branch the logger is bound to.</param>
        public BranchDownloadLogger(Guid branchId, string[] branchTexts)
        {
            BranchId = branchId;
            Initialize(branchTexts);
        }

        /// <summary>
        /// Generates the LogFile path and name.
        /// </summary>
        protected virtual void Initialize(string[] branchTexts)
        {
            string syncLogFolderPath = Kernel.LogConfig.SyncLogFolderPath;
            // With no sync log folder configured, FileName and FilePath are not set by this class.
            if (syncLogFolderPath != null)
            {
                // The file name joins a timestamp, the shortened branch text and the branch Guid.
                // The Guid keeps names distinct when branch texts and timestamps match.
                FileName = $"{DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")}_{GetDisplayText(branchTexts, forFileName: true)}_{BranchId.ToString()}.log";
                FilePath = PortablePath.Combine(syncLogFolderPath, FileName);
            }
        }

        /// <summary>
        /// Get a display string from a branch path.
        /// </summary>
        /// <param name="contentTexts">Content of the branch.</param>
        /// <param name="forFileName">True if the display string is to be used as a FileName, as that requires a shorter string.</param>
        /// <returns>The display string.</returns>
        private string GetDisplayText(string[] contentTexts, bool forFileName = false)
        {
            string displayText = ContentUtils.GetDisplayString(contentTexts);
            if (forFileName && displayText.Length > MAX_CONTENT_TEXT_LENGTH)
                displayText = displayText.Substring(0, MAX_CONTENT_TEXT_LENGTH);

            return displayText;
        }

        /// <summary>
        /// Checks whether the event needs logging based on the specific branch id and sync logging configuration.
        /// </summary>
        /// <param name="e">The event to check.</param>
        /// <returns>True if the event is relevant.</returns>
        protected override bool IsLogEventRelevant(System.EventArgs e)
        {
            BranchDownloadLogArgs be = e as BranchDownloadLogArgs;
            if (be != null)
            {
                // Every logger instance hears every branch event, so it writes only the events for
                // its own BranchId.
                return BranchId.Equals(be.BranchId) && base.IsLogEventRelevant(e);
            }
            return false;
        }

        /// <summary>
        /// Generates the log text for the given event.
        /// </summary>
        /// <param name="e">The event that is to be logged.</param>
        /// <returns>Formatted log text.</returns>
        protected override string GetMessageFromLogEvent(System.EventArgs e)
        {
            BranchDownloadLogArgs be = e as BranchDownloadLogArgs;
            if (be != null)
            {
                string resultText = be.Success ? Resources.Logger_Succeeded : Resources.Logger_Failed;

                // A finish event writes only the download summary, so its Success flag goes
                // unused.
                BranchFinishLogArgs be2 = e as BranchFinishLogArgs;
                if (be2 != null)
                {
                    string branchFinishSummaryTextFormat = Resources.Logger_BranchDownloadSummary + Environment.NewLine;
                    return string.Format(branchFinishSummaryTextFormat, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"), be2.DocumentsDownloaded, be2.DocumentsToDownload);
                }
                else
                {
                    string logTextFormat = "{0} : {1} {2} \"{3} (Id = {4})\"" + Environment.NewLine;
                    string contentKind, contentDisplay, contentId;

                    BranchHierarchyLogArgs be3 = e as BranchHierarchyLogArgs;
                    if (be3 != null)
                    {
                        contentKind = Resources.Logger_Branch;
                        contentDisplay = GetDisplayText(be3.BranchTexts, forFileName:false);
                        contentId = be.BranchId.ToString();
                        return string.Format(logTextFormat, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"), contentKind, resultText, contentDisplay, contentId);
                    }
                    else
                    {
                        BranchDocumentLogArgs be4 = e as BranchDocumentLogArgs;
                        if (be4 != null)
                        {
                            
                            contentKind = "* " + Resources.Logger_Document;
                            contentDisplay = GetDisplayText(be4.DocumentTexts, forFileName: false);
                            contentId = be4.DocumentId.ToString();

                            return string.Format(logTextFormat, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"), contentKind, resultText, contentDisplay, contentId);
                        }
                    }
                }
            } 
            // Falls back to the base formatting when the event is none of the three branch event
            // kinds.
            return base.GetMessageFromLogEvent(e);
        }
    }
}
