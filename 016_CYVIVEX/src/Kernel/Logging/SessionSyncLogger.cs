/*
 * Writes commit results for one session to a sync log file: the constructor stores the session
 * name and then builds a timestamped file name in the configured sync log folder. Only commit
 * events pass the relevance check, and only while sync logging is enabled. Each commit result
 * becomes a block of text lines.
 */
using System;
using System.Text;
using CYVIVEX.SyncHandler;

namespace CYVIVEX.Kernel.Logging
{
    /// <summary>
    /// Logging class that outputs download- and commit-related information for an entire session
    /// </summary>
    public class SessionSyncLogger : BaseSyncLogger
    {
        private string SessionName { get; set; }

        public SessionSyncLogger(string sessionName)
        {
            SessionName = sessionName;
            // Must run after SessionName is assigned, because the file name is built from it.
            Initialize();
        }

        /// <summary>
        /// Creates a log file with a unique name according to the given session name and creation time
        /// </summary>
        private void Initialize()
        {
            var folder = Kernel.LogConfig.SyncLogFolderPath;
            // With no folder configured, FileName and FilePath stay unset.
            if (folder != null)
            {
                FileName = $"{DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")}_{SessionName}.log";
                FilePath = PCLStorage.PortablePath.Combine(folder, FileName);
            }
        }

        protected override bool IsLogEventRelevant(EventArgs e)
        {
            // The base check returns Kernel.LogConfig.EnableSyncLogging.
            return e is CommitLogArgs && base.IsLogEventRelevant(e);
        }

        protected override string GetMessageFromLogEvent(EventArgs e)
        {
            var commitArgs = e as CommitLogArgs;
            if (commitArgs != null)
            {
                var builder = new StringBuilder();
                // Each result adds a timestamped header with its success or failure text, a type
                // line (object for Content, document for File), and then its Item1 string.
                foreach (var result in commitArgs.Results)
                {
                    string entryHeader = string.Format("{0} : {1} ", DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"), Resources.Logger_Commit);
                    entryHeader += result.Item3 ? Resources.Logger_Succeeded : Resources.Logger_Failed;
                    builder.AppendLine(entryHeader);
                    if (result.Item2 == CommitLogArgs.CommitType.Content)
                    {
                        builder.AppendLine(Resources.Logger_Object);
                    }
                    else if (result.Item2 == CommitLogArgs.CommitType.File)
                    {
                        builder.AppendLine(Resources.Logger_Document);
                    }
                    builder.AppendLine($"{ result.Item1.ToString() }");
                }
                return builder.ToString();
            }
            // Anything other than commit arguments gets the inherited message.
            return base.GetMessageFromLogEvent(e);
        }
    }
}
