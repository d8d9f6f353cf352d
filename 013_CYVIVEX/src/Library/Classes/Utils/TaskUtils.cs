/*
 * Blocks on asynchronous delegates by starting them on the default thread-pool scheduler and
 * waiting for the unwrapped inner task. Also exposes one shared Task that is already completed.
 */
using System;
using System.Threading.Tasks;

namespace CYVIVEX.Library.Classes.Utils
{
    /// <summary>
    /// Based on: http://blogs.msdn.com/b/pfxteam/archive/2012/01/20/10259049.aspx 
    /// </summary>
    public static class TaskUtils  
    {
        private static readonly Task completedTask = Task.FromResult<object>(null);

        public static Task CompletedTask { get { return completedTask; } }

        /// <summary>
        /// TaskScheduler.Default starts the delegate on a pool thread with no synchronization
        /// context. Its awaits therefore do not try to resume on the caller's thread, which is
        /// blocked waiting here.
        /// </summary>
        private static readonly TaskFactory _taskFactory = new TaskFactory(System.Threading.CancellationToken.None,
                                                                           TaskCreationOptions.None,
                                                                           TaskContinuationOptions.None,
                                                                           TaskScheduler.Default);

        public static TResult RunSync<TResult>(Func<Task<TResult>> func)
        {
            // GetAwaiter().GetResult() rethrows the inner task's exception directly instead of
            // wrapping it in an AggregateException.
            return _taskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
        }
        public static void RunSync(Func<Task> func)
        {
            _taskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
        }
    }
}
