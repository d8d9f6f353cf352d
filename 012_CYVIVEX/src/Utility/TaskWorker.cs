/*
 * Single-threaded background queue worker. AddTask appends under a lock on the list, and Work, on
 * its own thread, takes tasks from the head in FIFO order: it raises TaskStarted, calls the
 * subclass's PerformTask, logs any exception and forwards it to HandleException, then raises
 * TaskFinished. When the queue is empty, the loop sleeps SleepDurationMillis between polls. Stop
 * only sets a flag that the loop checks; a Start after a Stop joins the old thread and bumps a
 * generation counter so a lingering old loop exits. Finish waits until nothing is queued or
 * running, then stops and joins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CYVIVEX.Kernel;

namespace CYVIVEX.Utility
{
    /// <summary>
    /// This class provides basic threading functionality for objects inheriting from it.
    /// These objects can add Audits to the list, e.g. AuditCommits or AuditCheckouts.
    /// These audits will be worked on one by one and removed from the queue.
    /// </summary>
    /// <typeparam name="T">A task to be processed (e.g. Audit).</typeparam>
    public abstract class TaskWorker<T>
    {
        /// <summary>
        /// Join waits at most this many milliseconds (60 s); after that the thread reference is
        /// dropped even if the thread is still running.
        /// </summary>
        private const int TIMEOUT = 60000;

        private volatile bool stop;
        /// <summary>
        /// The loop reads this on each pass; a loop that sees a value other than the one it started
        /// with ends.
        /// </summary>
        private volatile int generation;
        private Thread workerThread;
        /// <summary>
        /// Set while a dequeued task is in progress, so IsBusy stays true between the task's
        /// removal from the queue and TaskFinished.
        /// </summary>
        private volatile bool currentlyBusy = false;
        private List<T> tasks = new List<T>();
        private volatile int sleepDurationMillis = 200;
        /// <summary>
        /// Serializes Start with the joining form of Stop, so thread creation, joining and
        /// replacement do not interleave.
        /// </summary>
        private Object threadStateLock = new object();

        public bool IsStarted
        {
            get { return workerThread != null && workerThread.IsAlive; }
        }

        public void Start()
        {
            lock (threadStateLock)
            {
                if (stop)
                {
                    Join();
                    generation++;
                    stop = false;
                }
                // A Thread can run only once, so a new one is made unless the current one was
                // never started; after a finished run, for example, its state is Stopped.
                if (workerThread == null || workerThread.ThreadState != ThreadState.Unstarted)
                {
                    workerThread = new Thread(Work);
                }
                // If the thread is already running, Start does nothing further; OnStarting runs on
                // the calling thread before the worker starts.
                if (!workerThread.IsAlive)
                {
                    CYVIVEXKernel.LogVerbose(MethodInfo.GetCurrentMethod(), 40028, string.Format("TaskWorker.Start, queue count: {0}", tasks.Count), this);
                    OnStarting();
                    workerThread.Start();
                }
            }
        }
        
        /// <summary>
        /// Stop returns at once unless join is true, in which case it blocks until the worker ends
        /// or TIMEOUT passes. The loop notices the flag only after its current task or sleep.
        /// </summary>
        public void Stop(bool join = false)
        {
            if (!stop)
            {
                stop = true;
                CYVIVEXKernel.LogVerbose(MethodInfo.GetCurrentMethod(), 40029, string.Format("TaskWorker.Stop, queue count: {0}", tasks.Count), this);
            }
            if (join)
            {
                lock (threadStateLock)
                {
                    Join();
                }
            }
        }

        private void Join()
        {
            if (workerThread != null && workerThread.IsAlive)
            {
                CYVIVEXKernel.LogVerbose(MethodInfo.GetCurrentMethod(), 40030, string.Format("TaskWorker.Join, queue count: {0}", tasks.Count), this);
                workerThread.Join(TIMEOUT);
                workerThread = null;
            }
            CYVIVEXKernel.LogVerbose(MethodInfo.GetCurrentMethod(), 40031, string.Format("TaskWorker.Join_End, queue count: {0}", tasks.Count), this);
        }

        public virtual void OnStarting()
        {
        }

        protected void Work()
        {
            int ownGeneration = generation;
            while (!stop && ownGeneration == generation)
            {
                T task;
                // The head is removed under the same lock that AddTask and Clear use, so a queued
                // task is handed to one pass of the loop.
                lock (tasks)
                {
                    task = tasks.FirstOrDefault();
                    if (task != null)
                    {
                        currentlyBusy = true;
                        tasks.RemoveAt(0);
                        CYVIVEXKernel.LogVerbose(MethodInfo.GetCurrentMethod(), 40032, string.Format("TaskWorker.Work_FetchTask, queue count: {0}", tasks.Count), this);
                    }
                }
                if (task != null)
                {
                    // Handlers run on the worker thread and outside the try below, unlike
                    // PerformTask.
                    if (TaskStarted != null)
                    {
                        TaskStarted(this, task);
                    }
                    // A failing task is logged and handed to HandleException, and the loop goes on
                    // to the next task.
                    try
                    {
                        CYVIVEXKernel.LogVerbose(MethodInfo.GetCurrentMethod(), 40033, string.Format("TaskWorker.Work_PerformTask, queue count: {0}", tasks.Count), this);
                        PerformTask(task);
                    }
                    catch (Exception e)
                    {
                        CYVIVEXKernel.LogException(6135, this, e);
                        CYVIVEXKernel.LogError(50033, this, MethodInfo.GetCurrentMethod(), string.Format("TaskWorker.Work_PerformTask_Exception, queue count: {0}", tasks.Count));
                        HandleException(task, e);
                    }
                    if (TaskFinished != null)
                    {
                        TaskFinished(this, task);
                    }
                    currentlyBusy = false;

                    if (SleepAfterAudit)
                    {
                        Thread.Sleep(SleepDurationMillis);
                    }
                }
                else
                {
                    // New work waits up to one sleep interval, e.g. 200 ms by default, before the
                    // idle loop sees it.
                    Thread.Sleep(SleepDurationMillis);
                }
            }

            CYVIVEXKernel.LogVerbose(MethodInfo.GetCurrentMethod(), 40034, string.Format("TaskWorker.Work_Stopping, queue count: {0}", tasks.Count), this);

            OnStopping();
            // Clears workerThread only if it still points at this thread, so a newer thread set up
            // by Start is left in place.
            Interlocked.CompareExchange(ref workerThread, null, Thread.CurrentThread);
        }

        public virtual void OnStopping()
        {
        }

        public bool SleepAfterAudit { get; set; }

        public int SleepDurationMillis
        {
            get { return sleepDurationMillis; }
            set { sleepDurationMillis = value; }
        }

        protected abstract void PerformTask(T audit);

        public virtual void HandleException(T audit, Exception e)
        {
        }

        /// <summary>
        /// Adds a task to the list
        /// </summary>
        /// <param name="task">Task to be added</param>
        public virtual void AddTask(T task)
        {
            lock (tasks)
            {
                tasks.Add(task);
                CYVIVEXKernel.LogVerbose(MethodInfo.GetCurrentMethod(), 40035, string.Format("TaskWorker.Add, queue count: {0}", tasks.Count), this);
            }
        }

        /// <summary>
        /// Drops queued tasks only; a task already taken by Work still completes.
        /// </summary>
        public void Clear()
        {
            lock (tasks)
            {
                CYVIVEXKernel.LogVerbose(MethodInfo.GetCurrentMethod(), 40036, string.Format("TaskWorker.Clear, queue count (before): {0}", tasks.Count), this);
                tasks.Clear();
            }
        }

        public bool HasItems
        {
            get
            {
                lock (tasks)
                {
                    return tasks.Count > 0;
                }
            }
        }

        public bool IsBusy
        {
            get { return IsStarted && (HasItems || currentlyBusy); }
        }

        public bool IsStopping
        {
            get { return stop && IsStarted; }
        }

        /// <summary>
        /// Polls every 200 ms, so tasks added during the wait prolong it. If the worker is not
        /// running, nothing happens and queued tasks stay.
        /// </summary>
        public void Finish()
        {
            if (IsStarted)
            {
                CYVIVEXKernel.LogVerbose(MethodInfo.GetCurrentMethod(), 40037, string.Format("TaskWorker.Finish, queue count: {0}", tasks.Count), this);
                while (IsBusy)
                {
                    Task.Delay(200).Wait();
                }
                Stop(true);
            }
        }

        //Sender - TaskWorker 
        //Task - task that was just started/finished or encountered an exception
        public delegate void TaskEventHandler(TaskWorker<T> sender, T task);

        public event TaskEventHandler TaskStarted;
        public event TaskEventHandler TaskFinished;

        public override string ToString()
        {
            return $"TaskWorker<{typeof(T).Name}> {GetType().Name} - {(IsStarted ? (IsStopping ? "stopping" : "running") : "stopped")}, queue count: {tasks.Count}";
        }
    }
}
