/*
 * A periodic timer built on a cancellation source: after the due delay it loops, calling the
 * callback with its state and then waiting one period, until cancellation is requested. Disposing
 * cancels the source, which ends the loop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace CYVIVEX.WinX.Library
{
    public sealed class Timer : CancellationTokenSource
    {
        public Timer(Action<object> callback, object state, int millisecondsDueTime, int millisecondsPeriod, bool waitForCallbackBeforeNextPeriod = false)
        {
            // A cancellation during the initial delay cancels the delay task, and
            // OnlyOnRanToCompletion then keeps the loop from ever starting.
            Task.Delay(millisecondsDueTime, Token)
                .ContinueWith(async (t, s) =>
                {
                    var tuple = (Tuple<Action<object>, object>)s;
                    while (!IsCancellationRequested)
                    {
                        // When waiting, the callback runs inline, so a throwing callback is logged
                        // at Debug level and the loop continues. Otherwise each call is handed to
                        // the thread pool and runs may overlap.
                        if (waitForCallbackBeforeNextPeriod)
                        {
                            try
                            {
                                tuple.Item1(tuple.Item2);
                            }
                            catch (Exception ex)
                            {
                                CYVIVEX.Kernel.Logging.LoggingHub.Log(this, "Timer", "Callback threw: " + ex, CYVIVEX.Kernel.Logging.LogLevel.Debug);
                            }
                        }
                        else
                            Task.Run(() => tuple.Item1(tuple.Item2)).ConfigureAwait(false);
                        // The period is measured from the end of the callback in waiting mode, or
                        // from its dispatch otherwise. A cancellation during this delay throws
                        // inside the async lambda and ends the loop.
                        await Task.Delay(millisecondsPeriod, Token).ConfigureAwait(false);
                    }
                },
                Tuple.Create(callback, state),
                CancellationToken.None,
                TaskContinuationOptions.OnlyOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously,
                TaskScheduler.Default);
        }

        protected override void Dispose(bool disposing)
        {
            // Cancelling before the base disposal stops the pending delay and the loop.
            if (disposing) Cancel();
            base.Dispose(disposing);
        }
    }
}
