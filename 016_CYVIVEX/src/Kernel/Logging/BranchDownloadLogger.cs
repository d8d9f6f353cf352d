using System;
using CYVIVEX.Library.Classes;
using PCLStorage;
using CYVIVEX.SyncHandler;

namespace CYVIVEX.Kernel.Logging
{
    #region Event Arguments

    /// <summary>
    /// Base arguments class for Branch- or Document-based events
    /// </summary>
    public abstract class BranchDownloadLogArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// The GUID of the branch
        /// </summary>
        public Guid BranchId { get; set; }

        /// <summary>
        /// Indicates success or failure of the download of a branch or a document
        /// </summary>
        public bool Success { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Arguments for a Branch-based hierarchy download
    /// </summary>
    public class BranchHierarchyLogArgs : BranchDownloadLogArgs
    {
        #region Properties

        /// <summary>
        /// Contains the standard text and all localized/global texts of the branch
        /// </summary>
        public string[] BranchTexts { get; set; }

        /// <summary>
        /// Indicates that this event is triggered by a sub-branch and gives the id of this particular sub-branch
        /// </summary>
        public Guid? SubBranchId { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Arguments for a Branch-based document download
    /// </summary>
    public class BranchDocumentLogArgs : BranchDownloadLogArgs
    {
        #region Properties

        /// <summary>
        /// The GUID of the document
        /// </summary>
        public Guid DocumentId { get; set; }

        /// <summary>
        /// Contains the standard text and all localized/global texts of the document
        /// </summary>
        public string[] DocumentTexts { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Summary information of a Branch-based download
    /// </summary>
    public class BranchFinishLogArgs : BranchDownloadLogArgs
    {
        #region Properties

        /// <summary>
        /// The number of documents that registered as new or updated during the initial hierarchy download
        /// </summary>
        public int DocumentsDownloaded { get; set; }

        /// <summary>
        /// The number of successfully downloaded documents of all documents registered during the initial hierarchy download
        /// </summary>
        public int DocumentsToDownload { get; set; }

        #endregion Properties
    }

    #endregion Event Arguments

    /// <summary>
    /// Class for logging the results of branch-based downloads with a session-defined logger
    /// </summary>
    public class BranchDownloadLogger : BaseSyncLogger
    {
        /// <summary>
        /// Max. length of the human-readable display text when used in a file name
        /// </summary>
        private const int MAX_CONTENT_TEXT_LENGTH = 50;

        /// <summary>
        /// Id of the branch that hierarchy and document downloads will be logged for
        /// </summary>
        public Guid BranchId { get; set; }

        /// <summary>
        /// Creates a new instance for the given branch
        /// </summary>
        /// <param name="branchId">The GUID of the branch that contains the documents to log</param>
        /// <param name="branchTexts">Standard text and localized/global texts of the branch</param>
        public BranchDownloadLogger(Guid branchId, string[] branchTexts)
        {
            // BranchId must be set before Initialize, because the file name embeds it.
            BranchId = branchId;
            Initialize(branchTexts);
        }

        /// <summary>
        /// Creates a log file with a unique name according to the given branch's texts and id
        /// </summary>
        protected virtual void Initialize(string[] branchTexts)
        {
            // With no sync log folder configured, FileName and FilePath are left unset.
            var folder = Kernel.LogConfig.SyncLogFolderPath;
            if (folder != null)
            {
                // The timestamp prefix has one-second resolution, so the branch id keeps two
                // branches started in the same second apart, e.g. "2024-01-31_08-15-02_Pump
                // A_<guid>.log".
                FileName = $"{DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")}_{GetDisplayText(branchTexts, forFileName: true)}_{BranchId.ToString()}.log";
                FilePath = PortablePath.Combine(folder, FileName);
            }
        }

        /// <summary>
        /// Get the full display text of the branch or document
        /// </summary>
        /// <param name="contentTexts">Standard text and localized/global texts of the content</param>
        /// <param name="forFileName">Flag indicating that the text will be used for a file name</param>
        /// <returns>Full display text of the content</returns>
        private string GetDisplayText(string[] contentTexts, bool forFileName = false)
        {
            // Only file names are truncated; log lines keep the full display text.
            var displayText = ContentUtils.GetDisplayString(contentTexts);
            // Truncation keeps the first 50 characters, so a 72-character text loses its last 22.
            if (forFileName && displayText.Length > MAX_CONTENT_TEXT_LENGTH)
            {
                displayText = displayText.Substring(0, MAX_CONTENT_TEXT_LENGTH);
            }
            return displayText;
        }

        protected override bool IsLogEventRelevant(EventArgs e)
        {
            // Events that are not branch download events are never logged here.
            var branchArgs = e as BranchDownloadLogArgs;
            if (branchArgs != null)
            {
                // Each logger writes only events for its own branch, and still honours the global
                // sync logging switch.
                return BranchId.Equals(branchArgs.BranchId) && base.IsLogEventRelevant(e);
            }

            return false;
        }

        protected override string GetMessageFromLogEvent(EventArgs e)
        {
            var branchArgs = e as BranchDownloadLogArgs;
            if (branchArgs != null)
            {
                string resultText = branchArgs.Success ? Resources.Logger_Succeeded : Resources.Logger_Failed;

                // BranchFinishLogArgs is tested first, and the three argument types are siblings,
                // so each event matches exactly one branch.
                if (branchArgs is BranchFinishLogArgs)
                {
                    var args = branchArgs as BranchFinishLogArgs;
                    // The summary ignores Success; the first format argument is the timestamp and
                    // the next two are the counts, e.g. "Downloaded: 8/10".
                    return string.Format(Resources.Logger_BranchDownloadSummary + Environment.NewLine, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"), args.DocumentsDownloaded, args.DocumentsToDownload);
                }
                else if (branchArgs is BranchHierarchyLogArgs)
                {
                    var args = branchArgs as BranchHierarchyLogArgs;
                    string objectType = Resources.Logger_Branch;
                    string objectText = GetDisplayText(args.BranchTexts);
                    // A sub-branch event logs the sub-branch id while still being filtered by the
                    // parent BranchId.
                    string objectId = args.SubBranchId.HasValue ? args.SubBranchId.Value.ToString() : args.BranchId.ToString();
                    return string.Format("{0} : {1} {2} \"{3} (Id = {4})\"" + Environment.NewLine, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"), objectType, resultText, objectText, objectId);
                }
                else if (branchArgs is BranchDocumentLogArgs)
                {
                    var args = branchArgs as BranchDocumentLogArgs;
                    // The "* " prefix sets document lines apart from their branch lines in the
                    // same file.
                    string objectType = "* " + Resources.Logger_Document;
                    string objectText = GetDisplayText(args.DocumentTexts);
                    string objectId = args.DocumentId.ToString();
                    return string.Format("{0} : {1} {2} \"{3} (Id = {4})\"" + Environment.NewLine, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"), objectType, resultText, objectText, objectId);
                }
            }
            return base.GetMessageFromLogEvent(e);
        }
    }
}
