using PCLStorage;
using System;
using System.Collections.Generic;
using System.Text;
using CYVIVEX.Kernel;
using CYVIVEX.WinX.SyncHandler;

namespace CYVIVEX.Kernel.Logging
{
    /// <summary>
    /// Simple EventArgs implementation for Commit-Results that can be logged by the sessionsynclogger.
    /// </summary>
    public class CommitLogArgs : EventArgs
    {
        public enum CommitType
        {
            Content = 0,
            File = 1,

            // Names the data provider (020) logs commits by: a content update, and a document's file.
            Update = Content,
            MainContent = File
        }

        /// <summary>
        /// Each entry is a snapshot text, what kind of item was committed, and whether the commit
        /// succeeded.
        /// </summary>
        public ISet<Tuple<string, CommitType, bool>> Results { get; set; }
    }

    /// <summary>
    /// Filelogger for a SyncSession. Contains all Commit events.
    /// </summary>
    public class SessionSyncLogger : BaseSyncLogger
    {
        /// <summary>
        /// Name of the connected SyncSession. Needed for FileName.
        /// </summary>
        private string SessionName { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="sessionName">Name of the connected SyncSession. Needed for FileName.</param>
        public SessionSyncLogger(string sessionName) 
        {
            this.SessionName = sessionName;
            this.Initialize();
        }

        /// <summary>
        /// Sets the logfile name & path.
        /// </summary>
        private void Initialize()
        {
            string syncLogFolderPath = Kernel.LogConfig.SyncLogFolderPath;
            if (syncLogFolderPath != null)
            {
                // The session name goes into the file name as it stands, with nothing shortened or
                // replaced.
                FileName = $"{DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")}_{SessionName}.log";
                FilePath = PortablePath.Combine(syncLogFolderPath, FileName);
            }
        }

        /// <summary>
        /// Checks whether the event needs logging based on the event type and sync logging configuration.
        /// </summary>
        /// <param name="e">The event to check.</param>
        /// <returns>True if the event is relevant.</returns>
        protected override bool IsLogEventRelevant(System.EventArgs e)
        {
            if (e is CommitLogArgs)
                return base.IsLogEventRelevant(e);
            return false;
        }

        /// <summary>
        /// Generates the log text for the given event.
        /// </summary>
        /// <param name="e">The event that is to be logged.</param>
        /// <returns>Formatted log text.</returns>
        protected override string GetMessageFromLogEvent(System.EventArgs e)
        {
            CommitLogArgs eventArgs = e as CommitLogArgs;
            if (eventArgs != null)
            {
                StringBuilder resultBuilder = new StringBuilder();
                // Each commit is written as three lines: a timestamp and outcome, then the item
                // kind, then the snapshot text. The kind line is left out for an unknown type.
                foreach (var commit in eventArgs.Results)
                {
                    string logText = $"{DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")} : {Resources.Logger_Commit} ";
                    logText += commit.Item3 ? Resources.Logger_Succeeded : Resources.Logger_Failed;
                    resultBuilder.AppendLine(logText);

                    if (commit.Item2 == CommitLogArgs.CommitType.Content)
                        resultBuilder.AppendLine(Resources.Logger_Object);
                    else if (commit.Item2 == CommitLogArgs.CommitType.File)
                        resultBuilder.AppendLine(Resources.Logger_Document);

                    resultBuilder.AppendLine(commit.Item1.ToString());
                }
                return resultBuilder.ToString();
            }
            else
                return base.GetMessageFromLogEvent(e);
        }
    }

}
