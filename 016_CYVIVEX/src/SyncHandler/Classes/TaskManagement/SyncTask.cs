/*
 * Base for sync operations that run InternalExecute inside a lazily created, not yet started
 * Task<T> bound to one cancellation source. ExecuteWithRetries makes up to three attempts and
 * decides by exception type whether to renew the token, wait and retry, or stop. Subclasses supply
 * InternalExecute and may override IsNecessary to skip the call. The executor must set the clients
 * before the task runs.
 */
using System;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Library.Classes;
using CYVIVEX.Abstract.Content;
using System.Threading.Tasks;
using System.Threading;

namespace CYVIVEX.SyncHandler.Classes.TaskManagement
{
    public abstract class SyncTask<T> : ISyncTask
    {
        public const int MAX_RETRIES = 3;

        public bool Retry { get; set; }
        public bool IsCommitTask { get; protected set; }

        public IAuthenticationServiceSyncHandler AuthServiceClient { get; set; }
        public IDataServiceSyncHandler WebServiceClient { get; set; }
        public ISyncManager SyncManager { get; set; }
        public TaskExecution TaskExecutor { get; set; }

        private Task<T> task;
        private CancellationTokenSource mCanceller;

        private object taskLock = new object();

        public SyncTask()
        {
            Retry = true;
            IsCommitTask = false;
        }

        #region Task creation

        /// <summary>
        /// Created under the lock on first use, so a Cancel made before the task exists and the
        /// task itself share one token source.
        /// </summary>
        protected CancellationTokenSource Canceller
        {
            get
            {
                lock (taskLock)
                {
                    if (mCanceller == null)
                    {
                        mCanceller = new CancellationTokenSource();
                    }

                    return mCanceller;
                }
            }
        }

        public Task<T> TypedTask
        {
            get
            {
                lock (taskLock)
                {
                    if (task == null)
                    {
                        // The task is created but not started, so a caller must Start or
                        // RunSynchronously it.
                        task = new Task<T>(ExecuteWithRetries, Canceller.Token);
                    }

                    return task;
                }
            }
        }

        public void Cancel()
        {
            Canceller.Cancel();
        }

        public Task Task { get { return TypedTask; } }

        protected abstract T InternalExecute();

        protected T ExecuteWithRetries()
        {
            Exception returnException = null;
            T content = default(T);
            // Timeout or unavailable on every attempt: fail, wait 500 ms, and repeat three times,
            // then throw the last exception. An expired token is renewed and retried at once. Any
            // other exception, or Retry false, ends after that attempt.
            for (int i = MAX_RETRIES; i > 0; i--)
            {
                try
                {
                    // Set on every attempt so a token renewed in the catch below is used next
                    // time.
                    WebServiceClient.SetToken(AuthServiceClient.Token);
                    Canceller.Token.ThrowIfCancellationRequested();

                    // When IsNecessary is false, the result stays default(T) and counts as
                    // success.
                    if(IsNecessary())
                        content = InternalExecute();
                    returnException = null;
                }
                catch (Exception e)
                {
                    returnException = e;

                    if (e is TokenExpiredException)
                        AuthServiceClient.RenewToken();

                    if (!Retry)
                        break;

                    if (e is WebServiceTimeoutException || e is WebServiceUnavailableException)
                    {
                        Task.Delay(TimeSpan.FromMilliseconds(500)).Wait();
                        continue;
                    }
                    else
                    {
                        if (e is TokenExpiredException)
                            continue;
                        break;
                    }
                }

                // Reached only on success, which ends the loop after one attempt.
                break;
            }

            // The last failure becomes the fault of the task.
            if (returnException != null)
                throw returnException;

            return content;
        }

        protected virtual bool IsNecessary()
        {
            return true;
        }

        #endregion Task creation
    }

    public abstract class DeltaSyncTask : SyncTask<IServiceContentLevelDelta>
    {
        /// <summary>
        /// Read by the subclasses' IsNecessary to fetch even when the sync manager does not report
        /// the data as outdated.
        /// </summary>
        public bool IgnoreExpiry { get; set; }

        protected DeltaSyncTask()
        {
        }
    }
}
