/*
 * Runs a background loop that takes tasks one at a time from a shared TaskStorage queue, calls the
 * matching data service operation for each TaskType, and reports the outcome through one event per
 * task type. Each Execute method builds a result object, stores any exception in its Error, and
 * hands it to HandleTaskExecutionResult. That method looks at the exception type and either renews
 * the token, counts the failure, puts the task back at the front of the queue, or finishes it by
 * raising the event. Attempt counts are kept per task id and cleared when a task finishes.
 * StartTaskExecution must run before anything is processed, and StopTaskExecution ends the loop at
 * its next check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.DataService;
using CYVIVEX.WinX.Library;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.SyncHandler.Enum;
using TaskStatus = CYVIVEX.WinX.Library.Interfaces.TaskStatus;

namespace CYVIVEX.WinX.SyncHandler.Classes.TaskManagement
{
    /// <summary>
    /// Every task type has its own delegate, but all take the base SyncHandlerResult;
    /// OnTaskFinished invokes them through DynamicInvoke with the concrete result object.
    /// </summary>
    public delegate void GetRootObjectsTaskExecutedEventHandler(SyncHandlerResult e);

    public delegate void GetInfrastructureObjectsTaskExecutedEventHandler(SyncHandlerResult e);

    public delegate void GetContentLevelsTaskExecutedEventHandler(SyncHandlerResult e);

    public delegate void UpdateTaskExecutedEventHandler(SyncHandlerResult e);

    public delegate void CreateTaskExecutedEventHandler(SyncHandlerResult e);

    public delegate void LoadDocumentTaskExecutedEventHandler(SyncHandlerResult e);

    public delegate void SaveDocumentTaskExecutedEventHandler(SyncHandlerResult e);

    public delegate void GetLiveValuesTaskExecutedEventHandler(SyncHandlerResult e);

    /// <summary>
    /// Takes no arguments, so subscribers can't tell which counter reached its limit.
    /// </summary>
    public delegate void DataServiceErrorThresholdExceededEventHandler();

    public class TaskExecution
    {
        #region Constants

        /// <summary>
        /// Idle wait between queue checks while no task is pending.
        /// </summary>
        private const int TASK_POLLING_DELAY_MS = 300;
        /// <summary>
        /// Pause added on each loop pass once an error limit is reached and nothing subscribes to
        /// DataServiceErrorThresholdExceeded.
        /// </summary>
        private const int TASK_UNHANDLEDERROR_DELAY_MS = 5000;

        /// <summary>
        /// Limits for the cumulative counters below: the fifth timeout, or the second unavailable
        /// error, trips the check at the top of the loop.
        /// </summary>
        private const int MAX_WEBSERVICE_TIMEOUT_COUNT = 5;
        private const int MAX_WEBSERVICE_UNAVAILBALE_COUNT = 2;
        /// <summary>
        /// RetryTask re-queues a task only while its attempt count stays below this value. With 2,
        /// the first failure re-queues the task and the second failure finishes it with the error,
        /// so each task runs at most twice.
        /// </summary>
        private const int MAX_RETRIES = 2;
        #endregion

        #region Fields

        /// <summary>
        /// TaskStorage locks its list on every access, so tasks can be added while this loop reads
        /// from it.
        /// </summary>
        private TaskStorage m_taskStorage;
        private IDataServiceSyncHandler m_dataService;
        private IAuthenticationServiceSyncHandler m_authService;

        /// <summary>
        /// Set by StartTaskExecution and cleared by StopTaskExecution; the loop reads it at the
        /// start of each pass.
        /// </summary>
        private bool m_taskExecutionEnabled = false;
        /// <summary>
        /// The loop compares Task.CurrentId with this task's Id, so after a second
        /// StartTaskExecution the older loop stops on its next pass.
        /// </summary>
        private Task m_taskExecutionThread;

        /// <summary>
        /// Cumulative failure counts since the last StartTaskExecution; only
        /// HandleTaskExecutionResult increments them.
        /// </summary>
        private int m_webServiceUnavailableExceptionCounter;
        private int m_webServiceTimeoutExceptionCounter;

        /// <summary>
        /// Attempt counts keyed by task id and locked on the dictionary itself; an entry exists
        /// only while a task waits in the queue for its retry.
        /// </summary>
        private Dictionary<Guid, int> m_retryCounters; 
        #endregion

        #region Public Properties

        public string DEBUG_ID { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Each of these events is raised on the loop thread when a task of the matching type
        /// finishes, whether it succeeded or ran out of retries with Error set.
        /// </summary>
        public event GetRootObjectsTaskExecutedEventHandler GetRootObjectsTaskExecuted;

        public event GetInfrastructureObjectsTaskExecutedEventHandler GetInfrastructureObjectsTaskExecuted;

        public event GetContentLevelsTaskExecutedEventHandler GetContentLevelsTaskExecuted;

        public event UpdateTaskExecutedEventHandler UpdateTaskExecuted;

        public event CreateTaskExecutedEventHandler CreateTaskExecuted;

        public event LoadDocumentTaskExecutedEventHandler LoadDocumentTaskExecuted;

        public event SaveDocumentTaskExecutedEventHandler SaveDocumentTaskExecuted;

        public event GetLiveValuesTaskExecutedEventHandler GetLiveValuesTaskExecuted;

        /// <summary>
        /// Raised on every loop pass while either error counter is at or past its limit.
        /// </summary>
        public event DataServiceErrorThresholdExceededEventHandler DataServiceErrorThresholdExceeded;

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the dependencies; nothing runs until StartTaskExecution.
        /// </summary>
        public TaskExecution(TaskStorage taskStorage, IDataServiceSyncHandler dataService, IAuthenticationServiceSyncHandler authService)
        {
            m_taskStorage = taskStorage;
            m_dataService = dataService;
            m_authService = authService;
        }

        #endregion

        #region Public / Internal Methods

        /// <summary>
        /// Starts the task execution loop.
        /// </summary>
        public void StartTaskExecution()
        {
            // Counters and the retry map are reset on each start, so failures from an earlier run
            // don't trip the limit at once.
            m_webServiceUnavailableExceptionCounter = 0;
            m_webServiceTimeoutExceptionCounter = 0;

            m_retryCounters = new Dictionary<Guid, int>();

            m_taskExecutionEnabled = true;
            // The Task is created and assigned before Start, so the loop's Id comparison always
            // reads this task and never an unset field.
            m_taskExecutionThread = new Task(TaskExecutionThread);
            m_taskExecutionThread.Start();
        }

        /// <summary>
        /// Stops the task execution loop.
        /// </summary>
        public void StopTaskExecution()
        {
            // The loop sees the cleared flag only at the top of its next pass, so a task that is
            // already executing still finishes and raises its event.
            this.m_dataService.Stop();
            m_taskExecutionEnabled = false;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Own thread for polling and executing tasks.
        /// </summary>
        private void TaskExecutionThread()
        {
            // A loop that has been replaced by a later StartTaskExecution exits as well.
            while (m_taskExecutionEnabled && Task.CurrentId == m_taskExecutionThread.Id)
            {
                // This class never lowers the counters outside StartTaskExecution, so once a limit
                // is reached this branch runs on every pass until the next start.
                if (m_webServiceTimeoutExceptionCounter >= MAX_WEBSERVICE_TIMEOUT_COUNT || m_webServiceUnavailableExceptionCounter >= MAX_WEBSERVICE_UNAVAILBALE_COUNT)
                {
                    // A subscriber runs synchronously on the loop thread; without one, the loop
                    // only slows down by 5 s per pass and keeps taking tasks.
                    if (DataServiceErrorThresholdExceeded != null)
                        DataServiceErrorThresholdExceeded.Invoke();
                    else
                        Task.Delay(TimeSpan.FromMilliseconds(TASK_UNHANDLEDERROR_DELAY_MS)).Wait();
                }

                // RemainingTasks and GetNextTask take the lock separately, so the queue can empty
                // in between; the null check below covers that case.
                if(m_taskStorage.RemainingTasks == 0)
                    Task.Delay(TimeSpan.FromMilliseconds(TASK_POLLING_DELAY_MS)).Wait();
                else
                {
                // Fetch next task and execute it.
                    TaskInfo currentTask = m_taskStorage.GetNextTask();
                    if (currentTask != null)
                    {
                        // In this class the callback is only called here, with Processing; the
                        // final outcome is delivered through the events.
                        if (currentTask.Callback != null)
                            currentTask.Callback(currentTask.Id, TaskStatus.Processing);

                        // A TaskType without a case is dequeued and dropped without raising any
                        // event.
                        switch (currentTask.Type)
                        {
                            case TaskType.GetRootObjectsTask:
                                ExecuteGetRootObjectsTask(currentTask);
                                break;
                            case TaskType.GetInfrastructureTask:
                                ExecuteGetInfrastructureObjectsTask(currentTask);
                                break;
                            case TaskType.GetContentLevelsTask:
                                ExecuteGetContentLevelsTask(currentTask);
                                break;
                            case TaskType.UpdateTask:
                                ExecuteUpdateTask(currentTask);
                                break;
                            case TaskType.CreateTask:
                                ExecuteCreateTask(currentTask);
                                break;
                            case TaskType.LoadDocumentTask:
                                ExecuteLoadDocumentTask(currentTask);
                                break;
                            case TaskType.SaveDocumentTask:
                                ExecuteSaveDocumentTask(currentTask);
                                break;
                            case TaskType.GetLiveValuesTask:
                                ExecuteGetLiveValues(currentTask);
                                break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Fetches the user's Root Objects.
        /// </summary>
        /// <param name="currentTask">Current Task.</param>
        private void ExecuteGetRootObjectsTask(TaskInfo currentTask)
        {
            SyncHandlerGetContentLevelsResult result = new SyncHandlerGetContentLevelsResult { TaskId = currentTask.Id };
            try
            {
                // The cast sits inside the try, so a task whose class doesn't match its Type ends
                // up as an Error and goes through the generic retry path.
                result.Results = m_dataService.GetRootObjects(((GetRootObjectsTask)currentTask).KnownContent);
            }
            catch (Exception exception)
            {
                result.Error = exception;
            }

            // Root and infrastructure results reuse the content-levels result type, with only
            // TaskId and Results or Error set.
            this.HandleTaskExecutionResult(this.GetRootObjectsTaskExecuted, result, currentTask);
        }

        /// <summary>
        /// Fetches Infrastructure Objects.
        /// </summary>
        /// <param name="currentTask">Current Task.</param>
        private void ExecuteGetInfrastructureObjectsTask(TaskInfo currentTask)
        {
            SyncHandlerGetContentLevelsResult result = new SyncHandlerGetContentLevelsResult { TaskId = currentTask.Id };
            try
            {
                result.Results = m_dataService.GetInfrastructureObjects(((GetInfrastructureTask)currentTask).KnownContent);
            }
            catch (Exception exception)
            {
                result.Error = exception;
            }

            this.HandleTaskExecutionResult(this.GetInfrastructureObjectsTaskExecuted, result, currentTask);
        } 

        /// <summary>
        /// Fetches the content levels of the selected content and notifies its event listeners.
        /// </summary>
        /// <param name="currentTask">Current Task.</param>
        private void ExecuteGetContentLevelsTask(TaskInfo currentTask)
        {
            // StartingPoint and IsBranchDownload are copied before the call, so subscribers get
            // them even when the call fails.
            SyncHandlerGetContentLevelsResult result = new SyncHandlerGetContentLevelsResult { TaskId = currentTask.Id, StartingPoint = ((GetContentLevelsTask)currentTask).StartingPoint, IsBranchDownload = ((GetContentLevelsTask)currentTask).IsBranchDownload };
            try
            {
                result.Results = m_dataService.GetContentLevels(((GetContentLevelsTask)currentTask).StartingPoint,
                    ((GetContentLevelsTask)currentTask).ChildDepth, ((GetContentLevelsTask)currentTask).ParentDepth, ((GetContentLevelsTask)currentTask).KnownContent);
            }
            catch (Exception exception)
            {
                result.Error = exception;
            }

            this.HandleTaskExecutionResult(this.GetContentLevelsTaskExecuted, result, currentTask);
        }

        /// <summary>
        /// Executes the given UpdateTask on Datenbrunnen.
        /// </summary>
        /// <param name="currentTask">Current Task.</param>
        private void ExecuteUpdateTask(TaskInfo currentTask)
        {
            SyncHandlerUpdateResult result = new SyncHandlerUpdateResult { TaskId = currentTask.Id, OldContent = ((UpdateTask)currentTask).Data, CommitSnapshots = new Dictionary<Guid, string>() };
            try
            {
                // Save Object Snapshots to Log Files.
                foreach (var iContent in result.OldContent)
                {
                    // Snapshots are keyed by UID, so null entries are skipped and only the first
                    // item with a given UID is kept. If serialization throws, the empty catch
                    // keeps the snapshots gathered so far and the update still runs.
                    if (iContent != null && !result.CommitSnapshots.ContainsKey(iContent.UID))
                        result.CommitSnapshots.Add(iContent.UID, ContentUtils.GetHierarchyText(iContent as IWinXContent) + Environment.NewLine + ContentSerializer.ContentToJson(iContent));
                }
            }
            catch { }

            try
            {
                result.Results = m_dataService.UpdateContentList(((UpdateTask)currentTask).Data);
            }
            catch (Exception exception)
            {
                result.Error = exception;
            }

            this.HandleTaskExecutionResult(this.UpdateTaskExecuted, result, currentTask);
        }

        /// <summary>
        /// Executes the given CreateTask on Datenbrunnen.
        /// </summary>
        /// <param name="currentTask">Current Task.</param>
        private void ExecuteCreateTask(TaskInfo currentTask)
        {
            // OldID and OldContent are captured before the call, so the result holds the local
            // data next to whatever CreateSingleContent returns.
            SyncHandlerCreateResult result = new SyncHandlerCreateResult { TaskId = currentTask.Id, OldID = ((CreateTask)currentTask).Data.UID, OldContent = ((CreateTask)currentTask).Data};
            try
            {
                // Save Object Snapshot to Log File.
                result.CommitSnapshot = ContentUtils.GetHierarchyText(((CreateTask)currentTask).Data as IWinXContent) + Environment.NewLine + ContentSerializer.ContentToJson(((CreateTask)currentTask).Data);

            }
            catch { result.CommitSnapshot = null; }

            // When the snapshot fails it is set to null rather than kept partial, and the create
            // call still runs.
            try
            {
                result.Result = m_dataService.CreateSingleContent(((CreateTask)currentTask).OwnerID, ((CreateTask)currentTask).Data);
            }
            catch (Exception exception)
            {
                result.Error = exception;
            }

            this.HandleTaskExecutionResult(this.CreateTaskExecuted, result, currentTask);
        }

        /// <summary>
        /// Executes the given LoadDocumentTask on Datenbrunnen.
        /// </summary>
        /// <param name="currentTask">Current Task.</param>
        private void ExecuteLoadDocumentTask(TaskInfo currentTask)
        {
            SyncHandlerDownloadDocumentResult result = new SyncHandlerDownloadDocumentResult { TaskId = currentTask.Id, DocumentID = ((LoadDocumentTask)currentTask).DocumentID, ShowDocument = ((LoadDocumentTask)currentTask).ShowDocument};
            try
            {
                result.Data = m_dataService.DownloadDocument(((LoadDocumentTask)currentTask).DocumentID, ((LoadDocumentTask)currentTask).Id);
            }
            catch (Exception exception)
            {
                // An unavailable error is replaced by a plain Exception. For downloads this skips
                // the unavailable counter and the 2 s pause, and the task takes the generic retry
                // path instead.
                result.Error = exception is WebServiceUnavailableException ? new Exception("Failed to download document.") : exception;
            }
            finally
            {
                // Because the catch handles every exception, this runs after either outcome, just
                // as the plain call does in the other Execute methods.
                this.HandleTaskExecutionResult(this.LoadDocumentTaskExecuted, result, currentTask);
            }
        }

        /// <summary>
        /// Executes the given SaveDocumentTask on Datenbrunnen.
        /// </summary>
        /// <param name="currentTask">Current Task.</param>
        private void ExecuteSaveDocumentTask(TaskInfo currentTask)
        {
            // The snapshot is built from the document id alone, so failing to get the hierarchy
            // text only leaves CommitSnapshot null.
            SyncHandlerUploadDocumentResult result = new SyncHandlerUploadDocumentResult { TaskId = currentTask.Id, DocumentID = ((SaveDocumentTask)currentTask).DocumentID };
            try
            {
                // Save File Snapshot to Log File.
                result.CommitSnapshot = ContentUtils.GetHierarchyText(((SaveDocumentTask)currentTask).DocumentID) + Environment.NewLine + ((SaveDocumentTask)currentTask).DocumentID.ToString();
            }
            catch { result.CommitSnapshot = null; }

            try
            {
                // The task's own Id is passed along with the document data, as in the download
                // call.
                result.Result = m_dataService.UploadDocument(((SaveDocumentTask)currentTask).DocumentID, ((SaveDocumentTask)currentTask).FileType, ((SaveDocumentTask)currentTask).FileContent, ((SaveDocumentTask)currentTask).Id);
            }
            catch (Exception exception)
            {
                result.Error = exception;
            }

            this.HandleTaskExecutionResult(this.SaveDocumentTaskExecuted, result, currentTask);
        }

        /// <summary>
        /// Executes the given GetLiveValueTask on Datenbrunnen.
        /// </summary>
        /// <param name="currentTask">Current Task.</param>
        private void ExecuteGetLiveValues(TaskInfo currentTask)
        {
            // Unlike the other Execute methods, this one checks the task class first, so a
            // mismatched task is dropped silently.
            if (currentTask != null && currentTask is GetLiveValueTask)
            {
                SyncHandlerGetLiveValuesResult result = new SyncHandlerGetLiveValuesResult { TaskId = currentTask.Id };
                try
                {
                    result.Values = m_dataService.GetLiveValues(((GetLiveValueTask)currentTask).Keys);
                }
                catch (Exception exception)
                {
                    result.Error = exception;
                }

                // A call without error that returns null or no values raises no event.
                // ClearRetries is then skipped as well, but live-value tasks never get a retry
                // entry.
                if (result.Error != null || (result.Values != null && result.Values.Count >0))
                    this.HandleTaskExecutionResult(this.GetLiveValuesTaskExecuted, result, currentTask);
            }
        }

        /// <summary>
        /// Middleware between TaskWorker and Caller to propagate event.
        /// </summary>
        /// <param name="eventDelegate">Delegate object to check if the caller subscribed for the event.</param>
        /// <param name="result">Task Result.</param>
        /// <param name="currentTask">Current Task.</param>
        private void HandleTaskExecutionResult(Delegate eventDelegate, SyncHandlerResult result, TaskInfo currentTask)
        {
            // Only the first inner exception of an AggregateException is examined. For example, an
            // aggregate wrapping a TokenExpiredException is handled as token expiry.
            Exception exception = result.Error is AggregateException ? result.Error.InnerException : result.Error; // Infer from async-chain
            // True means the event is raised with Error still set; false means the task went back
            // into the queue and no event is raised yet.
            var finishTask = false;

            if (exception is TokenExpiredException)
            {
                // Try to automatically renew token if the previous one has timed out.
                LoginResult lr = m_authService.RenewToken();
                // Both branches retry, but only a successful renewal hands the new token to the
                // data service, so a retry after a failed renewal still uses the old token.
                if (lr.Type == LoginResultType.Success)
                {
                    m_dataService.SetToken(m_authService.Token);
                    finishTask = RetryTask(currentTask);
                }
                else
                    finishTask = RetryTask(currentTask);

            }
            // When the webservice timed-out, it is possibly an indicator of resource exhaustion.
            else if (exception is WebServiceTimeoutException)
            {
                // Counted before the branch-download check, so even timeouts that aren't retried
                // move the loop toward the threshold.
                m_webServiceTimeoutExceptionCounter++;
                var getContentLevelsTask = currentTask as GetContentLevelsTask;

                if (getContentLevelsTask != null && getContentLevelsTask.IsBranchDownload)
                {
                    // No retries for branch downloads, as timeouts are quite the norm.
                    finishTask = true;
                }
                else 
                {
                    // This pause blocks the loop thread, so no other task runs during it.
                    Task.Delay(TimeSpan.FromMilliseconds(500)).Wait();
                    finishTask = RetryTask(currentTask);
                }
            }

            // When the webservice is unavailable, it is possibly an indicator that the resource pool is full.
            else if (exception is WebServiceUnavailableException)
            {
                m_webServiceUnavailableExceptionCounter++;
                // The longer 2 s pause also blocks the loop, and it comes on top of the counter
                // increment that may trip the threshold on the next pass.
                Task.Delay(TimeSpan.FromMilliseconds(2000)).Wait();
                finishTask = RetryTask(currentTask);
            }        
            // Any other exception leads to a retry.
            else if (exception != null) // Back to the front of the queue.
            {
                // Here no counter changes, so repeated generic errors never trip the threshold.
                finishTask = RetryTask(currentTask);
            }
            else // No Exception.
                this.OnTaskFinished(eventDelegate, result, currentTask);

            // Only the error branches reach this with finishTask set; the no-error branch has
            // already finished the task above.
            if(finishTask)
                this.OnTaskFinished(eventDelegate, result, currentTask);
        }

        /// <summary>
        /// Conducts an action if a task has finished.
        /// </summary>
        /// <param name="eventDelegate">Delegate object to check if the caller subscribed for the event.</param>
        /// <param name="result">Task Result.</param>
        /// <param name="currentTask">Current Task.</param>
        private void OnTaskFinished(Delegate eventDelegate, SyncHandlerResult result, TaskInfo currentTask)
        {
            // Without subscribers or a result, the task is still finished and its retry entry
            // cleared.
            if (eventDelegate != null && result != null)
            {
                try
                {
                    // DynamicInvoke calls every subscriber in order; if one throws, the later ones
                    // are not called, and the exception only goes to debug output.
                    eventDelegate.DynamicInvoke(result);
                }
                catch (Exception e)
                {
                    Debug.WriteLine("TaskExecution: " + e.Message);
                }
            }
            ClearRetries(currentTask);
        }

        /// <summary>
        /// Sends a task back into the start of the queue in order to retry first.
        /// </summary>
        /// <param name="task">Task to send back to the queue. LiveValues are never retried.</param>
        /// <returns>false if the task is retried, true if it is finished.</returns>
        private bool RetryTask(TaskInfo task)
        {
            // Live-value tasks finish on their first failure, so their errors go straight to
            // subscribers.
            if (task is GetLiveValueTask)
            {
                return true;
            }
            var finishTask = true;

            // A null task is reported as finished.
            if (task != null)
            {
                // Locked because ClearRetries uses the same map.
                lock (m_retryCounters)
                {
                    int num;
                    // Trace: on the first failure there is no entry, so num becomes 1 and the task
                    // is re-queued. On the second failure the entry 1 is removed and num becomes
                    // 2, which is not below MAX_RETRIES, so the task is finished.
                    if (m_retryCounters.TryGetValue(task.Id, out num))
                    {
                        m_retryCounters.Remove(task.Id);
                        num++;
                    }
                    else
                        num = 1;

                    if (num < MAX_RETRIES)
                    {
                        // The entry is written back only when the task is re-queued, so finished
                        // tasks leave no entry behind.
                        m_retryCounters.Add(task.Id, num);
                        // With first set, AddTask puts the task at the front of the queue, so
                        // the retry runs before any other waiting task.
                        m_taskStorage.AddTask(task, true);
                        finishTask = false;
                    }
                }
            }
            return finishTask;
        }

        /// <summary>
        /// Clears the retry counter for a finished task.
        /// </summary>
        /// <param name="task"></param>
        private void ClearRetries(TaskInfo task)
        {
            if (task != null)
            {
                lock (m_retryCounters)
                {
                    // Removing an id that isn't present is a no-op, so this is safe for tasks that
                    // never failed.
                    m_retryCounters.Remove(task.Id);
                }
            }
        }
        #endregion
    }
}
