using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace CYVIVEX.WinX.DataService.Util
{
    /// <summary>
    /// Runs an async method to its end on the calling thread. While it runs, the thread's synchronization
    /// context is one that queues what is posted to it (the awaits' continuations, the service clients'
    /// completed events) and the calling thread works that queue until the method's task is done.
    /// A fault or a cancellation comes back as an AggregateException around the task's exception.
    /// </summary>
    public static class AsyncInline
    {
        public static void Run(Func<Task> item)
        {
            Run<object>(async () => { await item(); return null; });
        }

        public static T Run<T>(Func<Task<T>> item)
        {
            var previous = SynchronizationContext.Current;
            var context = new InlineSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                Task<T> task = item();
                task.ContinueWith(t => context.Complete(), TaskContinuationOptions.ExecuteSynchronously);
                context.RunUntilComplete();
                return task.Result;
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>
        /// The queue the calling thread works. Work posted after the method's end goes to the thread pool.
        /// </summary>
        private sealed class InlineSynchronizationContext : SynchronizationContext
        {
            private readonly Queue<KeyValuePair<SendOrPostCallback, object>> queue = new Queue<KeyValuePair<SendOrPostCallback, object>>();
            private bool completed;

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (queue)
                {
                    if (!completed)
                    {
                        queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
                        Monitor.Pulse(queue);
                        return;
                    }
                }
                ThreadPool.QueueUserWorkItem(s => d(s), state);
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }

            public void Complete()
            {
                lock (queue)
                {
                    completed = true;
                    Monitor.Pulse(queue);
                }
            }

            public void RunUntilComplete()
            {
                while (true)
                {
                    KeyValuePair<SendOrPostCallback, object> work;
                    lock (queue)
                    {
                        while (queue.Count == 0 && !completed)
                        {
                            Monitor.Wait(queue);
                        }
                        if (queue.Count == 0)
                        {
                            return;
                        }
                        work = queue.Dequeue();
                    }
                    work.Key(work.Value);
                }
            }
        }
    }
}
