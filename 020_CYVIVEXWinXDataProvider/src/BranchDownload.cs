/*
 * Runs a branch download in two phases. DownloadBranch suspends power saving and submits a task
 * that fetches the content hierarchy beneath a root. OnBranchDownloaded takes that task's result,
 * creates a tracker keyed by the task id and logs the outcome; on success it schedules a document
 * task for each file document in the tree that the offline rules allow and document storage cannot
 * supply. Each OnDocumentDownloaded result is matched back to its tracker by document task id.
 * Once no task ids are pending, or none were scheduled, a finish event is logged and raised and
 * the tracker is removed and disposed. The tracker set is shared between callbacks and guarded by
 * locking on it, and power saving resumes whenever a removal leaves it empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.DataProvider
{
  public class BranchDownloadManager
  {
    public BranchDownloadManager(DataProvider provider)
    {
      m_provider = provider;
    }

    /// <summary>
    /// The three Provider* hooks forward events to the owning provider with this manager as sender;
    /// being virtual, subclasses can intercept them.
    /// </summary>
    protected virtual void ProviderOnBranchDownloadStarted(BranchDownloadEventArgs args)
    {
      m_provider.OnBranchDownloadStarted(this, args);
    }
    protected virtual void ProviderOnBranchDownloaded(BranchDownloadEventArgs args)
    {
      m_provider.OnBranchDownloaded(this, args);
    }
    protected virtual void ProviderOnBranchDocumentsDownloaded(BranchDocumentsDownloadEventArgs args)
    {
      m_provider.OnBranchDocumentsDownloaded(this, args);
    }
    /// <summary>
    /// Schedules a task that downloads all content objects of the hierarchy beneath entryPoint.
    /// </summary>
    protected virtual void DownloadContentHiearchy(Guid entryPoint)
    {
      var allContents = m_provider.GetBranchChildTree(entryPoint);
      var task = m_provider.CreateGetContentLevelTask(null, entryPoint, -1, 0, true);
      m_provider.SubmitSyncTask(task);
    }

    /// <summary>
    /// Schedules a document download task and returns the download task id. The id is added to
    /// the tracker before the task is submitted, so a fast completion still finds it.
    /// </summary>
    protected virtual Guid DownloadDocument(IWinXContent document, BranchDownloadTracker tracker)
    {
      // The tracker records the task's own Id, not the document UID, and OnDocumentDownloaded
      // later looks trackers up by result.TaskId.
      var task = new LoadDocumentTask(null)
      {
        DocumentID = document.UID,
        ShowDocument = false
      };
      tracker.OnDocumentTaskAdded(task.Id);
      m_provider.SubmitSyncTask(task);
      return task.Id;
    }

    /// <summary>
    /// Virtual factories let subclasses supply their own logger or tracker;
    /// CreateBranchDownloadTracker is the only caller of both.
    /// </summary>
    protected virtual Kernel.Logging.BranchDownloadLogger GetNewBranchDownloadLogger(Guid guid, string[] strings)
    {
      return new Kernel.Logging.BranchDownloadLogger(guid, strings);
    }

    protected virtual BranchDownloadTracker GetNewBranchDownloadTracker(Guid trackerId, Guid branchId, Kernel.Logging.BranchDownloadLogger logger)
    {
      return new BranchDownloadTracker { TrackerId = trackerId, BranchId = branchId, Logger = logger };
    }

    /// <summary>
    /// Requests all branch contents to be downloaded.
    /// (If entryPoint does not identify a locally available content object, no request is submitted.)
    /// </summary>
    public void DownloadBranch(Guid entryPoint)
    {
      // The root must already be local, since its object becomes RootContent; without it power
      // saving is not suspended and no task is submitted.
      var content = m_provider.GetLocalContentObject(entryPoint);
      if (content != null)
      {
        // Suspended once per requested branch but resumed only when the tracker set becomes empty,
        // so overlapping branch downloads keep it suspended until the last tracker is removed.
        Kernel.Kernel.PlatformUtils?.SuspendPowerSaving();
        DownloadContentHiearchy(entryPoint);
        ProviderOnBranchDownloadStarted(new BranchDownloadEventArgs() { RootContent = content });
      }
    }

    public void OnBranchDownloaded(SyncHandlerGetContentLevelsResult result)
    {
      if (result != null)
      {
        var content = m_provider.GetLocalContentObject(result.StartingPoint);
        BranchDownloadTracker downloadTracker = null;
        if (content != null)
        {
          // Created before the branch event so that the event can carry the tracker's logger.
          downloadTracker = CreateBranchDownloadTracker(result.TaskId, content);
          var logEvent = new Kernel.Logging.BranchHierarchyLogArgs()
          {
            BranchId = result.StartingPoint,
            Success = result.Error == null,
            BranchTexts = content.DisplayStrings
          };
          LogDownloadEvent(logEvent);
          ProviderOnBranchDownloaded(new BranchDownloadEventArgs() { RootContent = content, Error = result.Error, FileLogger = downloadTracker.Logger });
          // On error no documents are scheduled and the tracker is removed without a finish event,
          // which can also resume power saving.
          if (result.Error == null)
          {
            // With zero scheduled document tasks no document callback will ever finish the
            // tracker, so it is finished here; otherwise the last OnDocumentDownloaded call does
            // it.
            var done = DownloadAllDocumentsFromTree(result.StartingPoint, downloadTracker) == 0;
            if (done)
              OnBranchDownloadFinished(downloadTracker);
          }
          else
            RemoveBranchDownloadTracker(downloadTracker);
        }
      }
    }

    /// <summary>
    /// Order matters: the event carries tracker.Logger, and the removal that follows disposes that
    /// logger and clears the property.
    /// </summary>
    private void OnBranchDownloadFinished(BranchDownloadTracker tracker)
    {
      var logEvent = new Kernel.Logging.BranchFinishLogArgs()
      {
        BranchId = tracker.BranchId,
        Success = true,
        DocumentsDownloaded = tracker.DocumentsDownloaded,
        DocumentsToDownload = tracker.DocumentsToDownload
      };
      LogDownloadEvent(logEvent);
      ProviderOnBranchDocumentsDownloaded(new BranchDocumentsDownloadEventArgs()
      {
        DocumentsDownloaded = tracker.DocumentsDownloaded,
        DocumentsToDownload = tracker.DocumentsToDownload,
        FileLogger = tracker.Logger
      });
      RemoveBranchDownloadTracker(tracker);
    }

    public void OnDocumentDownloaded(SyncHandlerDownloadDocumentResult result)
    {
      // Results whose task id no tracker holds are ignored.
      var tracker = (result == null ? null : GetBranchDownloadTrackerDocumentTaskId(result.TaskId));
      if (tracker != null)
      {
        // The local content is needed only for the log's display strings; when it is missing the
        // log entry is skipped but the task still counts as finished.
        var content = m_provider.GetLocalContentObject(result.DocumentID);
        
        if (content != null)
        {
        
          var logEvent = new Kernel.Logging.BranchDocumentLogArgs()
          {
            BranchId = tracker.BranchId,
            DocumentId = result.DocumentID,
            Success = result.Error == null,
            DocumentTexts = content.DisplayStrings
          };
          LogDownloadEvent(logEvent);
        }
        // Example: three tasks scheduled, two succeed and one fails; after the third result the id
        // set is empty, IsFinished is true and the finish event reports 2 of 3.
        tracker.OnDocumentTaskFinished(result.TaskId, result.Error == null);
        if (tracker.IsFinished)
        {
          OnBranchDownloadFinished(tracker);
        }
      }
    }

    protected virtual void LogDownloadEvent(EventArgs args)
    {
      Kernel.Logging.LoggingHub.Log(this, args);
    }

    /// <summary>
    /// Creates download tasks for all documents of the branch into the tracker and returns the count of the schedules tasks, hence returning the number of
    /// tasks to be performed. (Actually: slots that need to be achieved until the download is finished)
    /// </summary>
    private int DownloadAllDocumentsFromTree(Guid startingPoint, BranchDownloadTracker tracker)
    {
      // Runs on the caller's thread and blocks on each LoadDocument through
      // GetAwaiter().GetResult() until every storage lookup completes.
      var allContents = m_provider.GetBranchChildTree(startingPoint);
      if (m_provider.IncludeDocumentsInBranchSync())
        // now iterate over document cache and create documenttasks where missing
        foreach (var content in allContents)
        {
          // A task is scheduled only when the provider includes documents in branch sync, the
          // content is a file document, the offline rule allows it, document storage is in use and
          // storage returns null bytes for it.
          if (m_provider.IsFileDocumentObject(content) && ShouldDownloadDocument(content))
          {
            var documentInfo = m_provider.GetDocumentInfo(content);
            if (m_provider.UseDocumentStorage)
            {
              var doLoad = m_provider.LoadDocument(documentInfo);
              var bytes = doLoad.GetAwaiter().GetResult();

              if (bytes == null)
              {
                DownloadDocument(content, tracker);
              }

            }
          }
        }

      // Counts every OnDocumentTaskAdded call on this tracker, not only the tasks still pending.
      return tracker.DocumentsToDownload;
    }

    /// <summary>
    /// Returns true unless the offline-available classification exists, the content fulfils it and
    /// it yields a definite value, which then decides; for fulfilling content, false skips the
    /// download and a null value downloads it.
    /// </summary>
    private bool ShouldDownloadDocument(IWinXContent content)
    {
      var offlinedClass = m_provider.GetClassificationManager().GetOfflineAvailableDocumentClassification();
      if (offlinedClass == null || !offlinedClass.FullfilledBy(content))
        return true;
      bool? result;
      if (offlinedClass.TryGetOfflineAvailability(content, out result) && result.HasValue)
        return result.Value;
      return true;
    }

    private BranchDownloadTracker CreateBranchDownloadTracker(Guid trackerId, IWinXContent branchRoot)
    {
      BranchDownloadTracker tracker = null;
      // The new tracker is added under the set lock because callbacks from other sync tasks read
      // and change the same set.
      if (branchRoot != null)
      {
        tracker = GetNewBranchDownloadTracker(trackerId, branchRoot.UID, GetNewBranchDownloadLogger(branchRoot.UID, branchRoot.DisplayStrings));
        // e.g. from sync task result OnSuccessfulSyncTaskDone
        lock (branchDownloadTrackers)
        {
          branchDownloadTrackers.Add(tracker);
        }
      }
      return tracker;
    }

    // from document download task which inherits sync task
    private BranchDownloadTracker GetBranchDownloadTrackerDocumentTaskId(Guid documentTaskId)
    {
      lock (branchDownloadTrackers)
      {
        // Linear scan in which the first tracker holding the id wins; null is returned when none
        // does.
        var q = (from x in branchDownloadTrackers where x.HasDocumentTask(documentTaskId) select x);

        return q.Count() > 0 ? q.First() : null;
      }
    }

    private void RemoveBranchDownloadTracker(BranchDownloadTracker tracker)
    {
      lock (branchDownloadTrackers)
      {
        // A null tracker is accepted, so the emptiness check and the power-saving resume still
        // run.
        if (tracker != null)
        {
          branchDownloadTrackers.Remove(tracker);
          tracker.Dispose();
        }
        if (branchDownloadTrackers.Count == 0)
        {
          Kernel.Kernel.PlatformUtils?.ResumePowerSaving();
        }
      }
    }

    /// <summary>
    /// Shared across callbacks; every access in this class locks on the set itself.
    /// </summary>
    protected ISet<BranchDownloadTracker> branchDownloadTrackers = new HashSet<BranchDownloadTracker>();
    private DataProvider m_provider;
  }

  /// <summary>
  /// Holds one branch download's pending document task ids and its counters; all of them are read
  /// and changed under a lock on documentTaskIds.
  /// </summary>
  public class BranchDownloadTracker : IDisposable
  {
    internal protected Guid TrackerId { get; set; }
    internal protected Guid BranchId { get; set; }

    internal protected Kernel.Logging.BranchDownloadLogger Logger { get; set; }

    /// <summary>
    /// Holds pending ids only: ids are removed as results arrive, while docsToDownload is never
    /// decremented.
    /// </summary>
    protected ISet<Guid> documentTaskIds = new HashSet<Guid>();
    int docsToDownload = 0;

    internal int DocumentsToDownload
    {
      get { lock (documentTaskIds) { return docsToDownload; } }
    }

    int docsDownloaded = 0;

    internal int DocumentsDownloaded
    {
      get { lock (documentTaskIds) { return docsDownloaded; } }
    }

    internal void OnDocumentTaskAdded(Guid taskId)
    {
      lock (documentTaskIds)
      {
        documentTaskIds.Add(taskId);
        docsToDownload++;
      }
    }

    internal void OnDocumentTaskFinished(Guid taskId, bool success)
    {
      lock (documentTaskIds)
      {
        documentTaskIds.Remove(taskId);
        // Only successes add to docsDownloaded; a failure just drops the id.
        if (success)
          docsDownloaded++;
      }
    }

    internal bool HasDocumentTask(Guid taskId)
    {
      lock (documentTaskIds)
      {
        return documentTaskIds.Contains(taskId);
      }
    }

    internal bool IsFinished
    {
      // Also true for a tracker that never had any tasks added.
      get { lock (documentTaskIds) { return documentTaskIds.Count <= 0; } }
    }

    /// <summary>
    /// Equality and hashing use only TrackerId, the id of the hierarchy task, so the manager's
    /// HashSet identifies trackers by that id.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj == null || GetType() != obj.GetType())
      {
        return false;
      }
      var other = (BranchDownloadTracker)obj;
      if (TrackerId == null || other.TrackerId == null || TrackerId != other.TrackerId)
      {
        return false;
      }
      else
      {
        return TrackerId.Equals(other.TrackerId);
      }
    }

    public override int GetHashCode()
    {
      return TrackerId == null ? 0 : TrackerId.GetHashCode();
    }

    public void Dispose()
    {
      // A second call finds Logger null and does nothing.
      if (Logger != null)
      {
        Logger.Dispose();
        Logger = null;
      }
    }
  }
}
