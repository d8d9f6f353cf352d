/*
 * Queues sync tasks in two first-in-first-out lists, commit and update, and runs them one at a
 * time on a background loop, always draining commits first. AddTask merges pending
 * CommitChangesSyncTasks into a new one and replaces pending live-value requests. The loop injects
 * the clients into each task, runs it on its own thread and passes any failure to
 * HandleTaskExecutionResult. That method either reloads metadefinitions, ignores the failure, or
 * raises DataServiceErrorThresholdExceeded. Each list is also the lock that guards it.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Interfaces;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.SyncHandler.Classes.TaskManagement.Tasks;
using CYVIVEX.Kernel;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.SyncHandler.Classes.TaskManagement
{
    public delegate void DataServiceErrorThresholdExceededEventHandler();

    public class TaskExecution
    {
        private const int TASK_POLLING_DELAY_MS = 300;
        private const int TASK_UNHANDLEDERROR_DELAY_MS = 5000;
        /// <summary>
        /// Milliseconds StopTaskExecution waits on the loop task.
        /// </summary>
        private const int STOP_EXECUTION_TIMEOUT_ON = 5000;

        private IDataServiceSyncHandler m_dataService;
        private IAuthenticationServiceSyncHandler m_authService;
        private ISyncManager m_syncManager;
        private List<ISyncTask> m_openUpdateTasks = new List<ISyncTask>();
        private List<ISyncTask> m_openCommitTasks = new List<ISyncTask>();

        private bool isSyncBusy = false;
        public event SyncStatusChangedEventHandler SyncStateChanged;
        public event DataServiceErrorThresholdExceededEventHandler DataServiceErrorThresholdExceeded;

        private bool m_taskExecutionEnabled;
        private Task m_taskExecutionThread;

        public TaskExecution(IDataServiceSyncHandler dataService, IAuthenticationServiceSyncHandler authService,
            ISyncManager syncManager)
        {
            m_dataService = dataService;
            m_authService = authService;
            m_syncManager = syncManager;
        }

        /// <summary>
        /// The two counts are taken under separate locks, so the sum can be stale by the time it is
        /// used; the loop still checks GetNextTask for null.
        /// </summary>
        public int RemainingTasks
        {
            get
            {
                int result = 0;
                lock (m_openCommitTasks)
                {
                    result += m_openCommitTasks.Count;
                }
                lock (m_openUpdateTasks)
                {
                    result += m_openUpdateTasks.Count;
                }
                return result;
            }
        }

        public void AddTask(ISyncTask task)
        {
            if (task.IsCommitTask)
            {
                lock (m_openCommitTasks)
                {
                    if (task is CommitChangesSyncTask)
                    {
                        // Pending commit tasks are merged into the new task, which takes the distinct
                        // union of their ids, so the same content is not sent twice. The pending ones
                        // are dequeued and, once it has run, complete with its result.
                        IEnumerable<CommitChangesSyncTask> otherCommitTasks = m_openCommitTasks.OfType<CommitChangesSyncTask>();

                        if (otherCommitTasks.Count() > 0)
                        {
                            // Example: pending ids [A,B] and new ids [B,C] give [B,C,A,B], which
                            // Distinct turns into [B,C,A].
                            List<Guid> taskContent = new List<Guid>(((CommitChangesSyncTask)task).ContentToCommit);
                            foreach (CommitChangesSyncTask otherTask in otherCommitTasks)
                            {
                                taskContent.AddRange(otherTask.ContentToCommit);
                                otherTask.MergedInto = (CommitChangesSyncTask)task;
                                otherTask.WebServiceClient = m_dataService;
                                otherTask.AuthServiceClient = m_authService;
                                // Each absorbed task runs after the new one ends, whatever its
                                // outcome. It gets its clients here because it never goes through
                                // the loop, and it returns the new task's result.
                                task.Task.ContinueWith(merged => otherTask.Task.RunSynchronously());
                            }
                            ((CommitChangesSyncTask)task).ContentToCommit = new List<Guid>(taskContent.Distinct());

                            m_openCommitTasks.RemoveAll(t => otherCommitTasks.Contains(t));
                        }
                    }

                    // New tasks go to the back, so they are taken in the order they came (first in,
                    // first out).
                    m_openCommitTasks.Add(task);
                }
            }
            else
            {
                lock (m_openUpdateTasks)
                {
                    // A new live-value request supersedes queued ones: they are cancelled and
                    // dropped, so only the latest keys are fetched.
                    if (task is GetLiveValuesSyncTask)
                    {
                        List<ISyncTask> toRemove = new List<ISyncTask>();
                        foreach (ISyncTask syncTask in m_openUpdateTasks)
                        {
                            if (syncTask is GetLiveValuesSyncTask)
                                toRemove.Add(syncTask);
                        }

                        foreach (ISyncTask s in toRemove)
                        {
                            s.Cancel();
                            m_openUpdateTasks.Remove(s);
                        }
                    }

                    m_openUpdateTasks.Add(task);
                }
            }
        }

        public ISyncTask GetNextTask()
        {
            // Commits are checked first, so update tasks wait until no commit is pending.
            lock (m_openCommitTasks)
            {
                if (m_openCommitTasks.Count > 0)
                {
                    ISyncTask task = m_openCommitTasks[0];
                    m_openCommitTasks.RemoveAt(0);
                    return task;
                }
            }

            lock (m_openUpdateTasks)
            {
                if (m_openUpdateTasks.Count > 0)
                {
                    ISyncTask task = m_openUpdateTasks[0];
                    m_openUpdateTasks.RemoveAt(0);
                    return task;
                }
            }

            // Returns null when both lists are empty.
            return null;
        }

        public void ClearTaskList()
        {
            lock (m_openUpdateTasks)
            {
                m_openUpdateTasks.Clear();
            }
            lock (m_openCommitTasks)
            {
                m_openCommitTasks.Clear();
            }
        }

        public void StartTaskExecution()
        {
            // Calling again while already enabled does nothing.
            if (!m_taskExecutionEnabled)
            {
                if (m_taskExecutionThread != null && m_taskExecutionThread.Status == TaskStatus.RanToCompletion)
                    m_taskExecutionThread.Wait();

                m_taskExecutionEnabled = true;
                m_taskExecutionThread = new Task(TaskExecutionThread);
                m_taskExecutionThread.Start();
            }
        }

        public void StopTaskExecution()
        {
            m_taskExecutionEnabled = false;
            if (m_taskExecutionThread != null && m_taskExecutionThread.Status == TaskStatus.RanToCompletion)
            {
                m_taskExecutionThread.ConfigureAwait(false);
                m_taskExecutionThread.Wait(STOP_EXECUTION_TIMEOUT_ON);
            }
            // Cleared without waiting for a running task, which raises SyncStateChanged(false) if
            // the loop was busy.
            IsSyncBusy = false;
        }

        public void Deinitialize()
        {
            m_taskExecutionEnabled = false;
            // Ends the loop through its flag and stops the data service as well.
            m_dataService.Stop();
        }

        private bool IsSyncBusy
        {
            get
            {
                return isSyncBusy;
            }
            set
            {
                // The event fires only on an actual change, so repeated idle passes do not raise
                // it.
                if (isSyncBusy != value)
                {
                    isSyncBusy = value;
                    if(SyncStateChanged != null)
                        SyncStateChanged(isSyncBusy);
                }
            }
        }

        private void TaskExecutionThread()
        {
            // A loop replaced by a later start ends at its next check, so only one loop takes tasks.
            while (m_taskExecutionEnabled && Task.CurrentId == m_taskExecutionThread.Id)
            {
                // When idle, the loop reports not busy and sleeps 300 ms before checking again.
                if (RemainingTasks == 0)
                {
                    IsSyncBusy = false;
                    Task.Delay(TimeSpan.FromMilliseconds(TASK_POLLING_DELAY_MS)).Wait();
                }
                else
                {
                    ISyncTask task = GetNextTask();
                    if (task != null)
                    {
                        IsSyncBusy = true;
                        // The dependencies are injected just before the run, so tasks can be
                        // queued without them.
                        task.TaskExecutor = this;
                        task.WebServiceClient = m_dataService;
                        task.AuthServiceClient = m_authService;
                        task.SyncManager = m_syncManager;
                        Exception exception = null;
                        try
                        {
                            Task task1 = task.Task;
                            // Runs on this loop's thread, so only one task runs at a time. A fault
                            // is not thrown here: it is read from the task, and its inner
                            // exception is rethrown so the handler sees the real type instead of
                            // an AggregateException.
                            task1.RunSynchronously();
                            if (task1.IsFaulted)
                            {
                                if (task1.Exception?.InnerException != null)
                                    throw task1.Exception.InnerException;
                            }
                        }
                        catch (Exception e)
                        {
                            exception = e;
                        }
                        HandleTaskExecutionResult(exception, task);
                    }
                }
            }
        }

        private void HandleTaskExecutionResult(Exception exception, ISyncTask currentTask)
        {
            // Missing metadefinitions drop every queued task, then UpdateMetaDefinitions(true) is
            // called, and UpdateRootObjects and UpdateInfrastructure follow once it finishes.
            if (exception is MetaDefMissingException)
            {
                ClearTaskList();
                Kernel.Kernel.SyncManager.UpdateMetaDefinitions(true).ContinueWith(continuation =>
                {
                    Kernel.Kernel.SyncManager.UpdateRootObjects(false); 
                    Kernel.Kernel.SyncManager.UpdateInfrastructure(false); 
                }
                );   
            }
            else if (exception is WebServiceUnavailableException && currentTask is DownloadFileSyncTask)
            {
            }
            else if (exception != null)
            {
                // Raised once for each other failed task; this class keeps no count.
                if (DataServiceErrorThresholdExceeded != null)
                    DataServiceErrorThresholdExceeded();
            }
        }
    }
}
