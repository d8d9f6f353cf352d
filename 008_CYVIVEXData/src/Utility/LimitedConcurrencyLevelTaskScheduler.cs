using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace CYVIVEX.Data.Utility
{
    /// <summary>
    /// Runs its tasks on the thread pool, but never more than the given number at once; further
    /// tasks wait in a queue in the order they were scheduled.
    /// </summary>
    public class LimitedConcurrencyLevelTaskScheduler : TaskScheduler
    {
        private readonly LinkedList<Task> _queue = new LinkedList<Task>();
        private readonly int _maximumConcurrencyLevel;
        private int _runningWorkers;

        public LimitedConcurrencyLevelTaskScheduler(int maxDegreeOfParallelism)
        {
            if (maxDegreeOfParallelism < 1) throw new ArgumentOutOfRangeException(nameof(maxDegreeOfParallelism));
            _maximumConcurrencyLevel = maxDegreeOfParallelism;
        }

        public sealed override int MaximumConcurrencyLevel => _maximumConcurrencyLevel;

        protected sealed override void QueueTask(Task task)
        {
            lock (_queue)
            {
                _queue.AddLast(task);
                if (_runningWorkers < _maximumConcurrencyLevel)
                {
                    _runningWorkers++;
                    ThreadPool.UnsafeQueueUserWorkItem(_ => RunQueuedTasks(), null);
                }
            }
        }

        /// <summary>
        /// One worker: takes tasks off the queue until it is empty, then ends.
        /// </summary>
        private void RunQueuedTasks()
        {
            while (true)
            {
                Task task;
                lock (_queue)
                {
                    if (_queue.Count == 0)
                    {
                        _runningWorkers--;
                        return;
                    }
                    task = _queue.First.Value;
                    _queue.RemoveFirst();
                }
                TryExecuteTask(task);
            }
        }

        /// <summary>
        /// A task is run inline only if it was not queued, so the limit is kept.
        /// </summary>
        protected sealed override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            if (taskWasPreviouslyQueued)
                return false;
            return TryExecuteTask(task);
        }

        protected sealed override bool TryDequeue(Task task)
        {
            lock (_queue)
            {
                return _queue.Remove(task);
            }
        }

        protected sealed override IEnumerable<Task> GetScheduledTasks()
        {
            lock (_queue)
            {
                return new List<Task>(_queue);
            }
        }
    }
}
