/*
 * Provides a background loop that takes queued items one at a time, in the order they were added,
 * and passes each one to performTask. Start launches the loop on the thread pool. When the queue
 * is empty, the loop sleeps 100 ms before checking again. AddTask and Clear use the same lock on
 * the list as the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace CYVIVEX.SmartModelling.UI.Services.ObjectFinder
{
    /// <summary>
    /// Work class for starting a task in background and loop over a queue containing audits.
    /// </summary>
    public abstract class TaskWorker<T>
    {
        /// <summary>
        /// Volatile so the loop sees a Stop made from another thread. Once set it is never reset,
        /// so a Start after Stop leaves the loop at once.
        /// </summary>
        volatile bool stop = false;

        List<T> audits = new List<T>();

        public TaskWorker(){}

        public void Start()
        {
            Task.Run( () => Work() );
        }

        protected async Task Work()
        {
            while (!stop)
            {
                T audit;

                // The item is removed inside the lock so that Clear or AddTask cannot interleave
                // with taking it.
                lock (audits)
                {
                    audit = audits.FirstOrDefault();

                    if (audit != null)
                        audits.RemoveAt(0);
                }

                if (audit != null)
                {
                    try
                    {
                        // A failing item is traced and skipped, and the loop keeps running.
                        await performTask(audit);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError(ex.ToString());
                    }
                }
                else
                {
                    System.Threading.Thread.Sleep(100);
                }
            }

        }

        abstract protected Task performTask(T audit);

        public void Stop()
        {
            stop = true;
        }

        public virtual void AddTask(T audit)
        {
            lock (audits)
            {
                audits.Add(audit);
            }
        }

        public void Clear()
        {
            lock (audits)
            {
                audits.Clear();
            }
        }

    }
}
