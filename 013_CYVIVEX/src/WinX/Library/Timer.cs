/*
 * Runs a callback repeatedly on thread-pool tasks and stops through its own cancellation, since
 * the class is a CancellationTokenSource and Cancel or Dispose ends the loop. After an initial
 * delay, each constructor alternates calling the callback and waiting one period. With
 * waitForCallbackBeforeNextPeriod the call runs inline, so the period counts from its end;
 * otherwise it starts on Task.Run and the next delay begins at once, so calls can overlap.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace CYVIVEX.WinX.Library
{
    public sealed class Timer : CancellationTokenSource
    {
        /// <summary>
        /// Each value is the number of milliseconds in one unit; Milliseconds is an alias of
        /// MilliSeconds.
        /// </summary>
        public enum TimeoutUnit
        {
            MilliSeconds = 1,
            Seconds = 1000,
            Minutes = 60000,
            Hours = 3600000,

            Milliseconds = MilliSeconds
        }

        public Timer(Action<object> callback, object state, int dueTime, int timePeriod,
        bool waitForCallbackBeforeNextPeriod = false, TimeoutUnit tu = TimeoutUnit.MilliSeconds)
        {
            // Delays are the given count times the unit's milliseconds, and a negative dueTime
            // falls back to one period. Example: dueTime 2, timePeriod 5 and Seconds give a first
            // call after 2000 ms, then one every 5000 ms. Because of OnlyOnRanToCompletion, a
            // cancellation before the first delay ends prevents any call.
            Task.Delay(dueTime >= 0 ? dueTime * (int) tu : timePeriod * (int) tu, Token)
                .ContinueWith(async (t, s) =>
                              {
                                  var tuple = (Tuple<Action<object>, object>) s;

                                  while (!IsCancellationRequested)
                                  {
                                      if (waitForCallbackBeforeNextPeriod)
                                          RunCallback(tuple);
                                      else
                                          Task.Run(() => tuple.Item1(tuple.Item2)).ConfigureAwait(false);

                                      await Task.Delay(timePeriod * (int) tu, Token).ConfigureAwait(false);
                                  }
                              }, Tuple.Create(callback, state),
                CancellationToken.None,
                TaskContinuationOptions.OnlyOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously,
                TaskScheduler.Default);
        }

        public Timer(Action<object> callback, object state, int timePeriod, bool waitForCallbackBeforeNextPeriod = false,
            TimeoutUnit tu = TimeoutUnit.MilliSeconds)
        {
            // Works like the other constructor, with the first delay equal to one period.
            Task.Delay(timePeriod * (int) tu, Token)
                .ContinueWith(async (t, s) =>
                              {
                                  var tuple = (Tuple<Action<object>, object>) s;

                                  while (!IsCancellationRequested)
                                  {
                                      if (waitForCallbackBeforeNextPeriod)
                                          RunCallback(tuple);
                                      else
                                          Task.Run(() => tuple.Item1(tuple.Item2)).ConfigureAwait(false);

                                      await Task.Delay(timePeriod * (int) tu, Token).ConfigureAwait(false);
                                  }

                                  // Reached only when cancellation is seen at the loop check; a
                                  // cancellation during the awaited delay ends the loop with an
                                  // exception before this line.
                                  CYVIVEX.Kernel.Logging.LoggingHub.Log(this, "Timer", "Workerthread was cancelled.", CYVIVEX.Kernel.Logging.LogLevel.Debug);
                              }, Tuple.Create(callback, state),
                CancellationToken.None,
                TaskContinuationOptions.OnlyOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously,
                TaskScheduler.Default);
        }

        /// <summary>
        /// Runs the callback in waiting mode; one that throws is logged, so the loop goes on.
        /// </summary>
        private void RunCallback(Tuple<Action<object>, object> tuple)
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

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Cancelling before the base disposal stops the loop and any pending delays.
                Cancel();
            }

            base.Dispose(disposing);
        }
    }
}
