/*
 * Counts one branch's queued and finished document downloads, with each pending download kept as
 * an id in a set. Ids are added when a download is queued and removed when it ends. The counters
 * and the set are guarded by the same lock on the set. Equality uses only TrackerId. Dispose
 * disposes and clears the logger.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel.Logging;

namespace CYVIVEX.SyncHandler.Classes
{
    public class BranchDownloadTracker : IDisposable
    {
        protected ISet<Guid> documentIds = new HashSet<Guid>();

        int docsToDownload = 0;
        int docsDownloaded = 0;

        protected internal Guid TrackerId { get; set; }
        protected internal Guid BranchId { get; set; }
        protected internal BranchDownloadLogger Logger { get; set; }

        internal int DocumentsToDownload { get { lock (documentIds) { return docsToDownload; } } }
        internal int DocumentsDownloaded { get { lock (documentIds) { return docsDownloaded; } } }

        internal void OnDocumentTaskAdded(Guid taskId)
        {
            lock (documentIds)
            {
                documentIds.Add(taskId);
                // Increments even when the id is already in the set, so the count can exceed the
                // number of distinct ids.
                docsToDownload++;
            }
        }

        internal void OnDocumentTaskFinished(Guid taskId, bool success)
        {
            lock (documentIds)
            {
                // Removing an id that is not in the set changes nothing, yet a success still
                // increments docsDownloaded.
                documentIds.Remove(taskId);
                if (success)
                    docsDownloaded++;
            }
        }

        internal bool HasDocumentTask(Guid taskId)
        {
            lock (documentIds)
            {
                return documentIds.Contains(taskId);
            }
        }

        internal bool IsFinished
        {
            get
            {
                lock (documentIds)
                {
                    // Also true before any document has been added.
                    return documentIds.Count <= 0;
                }
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            BranchDownloadTracker other = (BranchDownloadTracker)obj;
            return TrackerId.Equals(other.TrackerId);
        }

        public override int GetHashCode()
        {
            return TrackerId.GetHashCode();
        }

        public void Dispose()
        {
            if (Logger != null)
            {
                Logger.Dispose();
                Logger = null;
            }
        }
    }
}
