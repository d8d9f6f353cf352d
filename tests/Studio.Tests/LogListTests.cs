/*
 * Raises one debug log and one exception log through the kernel and captures the LogInformation
 * that each handler receives. The captured logs are then fed to LoggingCollectionViewModel to
 * check how it orders them. The helper subscribes to the singleton event handler only around those
 * two calls and unsubscribes in finally, so later logs are not added to its list. The tests expect
 * these orders: newest first by default; oldest first for TimeAscending; the exception first for
 * CatDescending, because of its higher importance; and the debug log first for CatAscending.
 * AddNewLog is expected to put each log at its place in whichever order is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Logging;
using CYVIVEX.WPF.Controls.Logging.ViewModels;
using Xunit;

namespace Studio.Tests
{
    /// <summary>
    /// The log list's collection fed the way the log list control feeds it: from the kernel's log events.
    /// </summary>
    public class LogListTests
    {
        private static List<LogInformation> RaiseDebugThenException()
        {
            var received = new List<LogInformation>();
            // Both handlers add to the same list, so it holds the logs in the order they were
            // raised: debug first, then the exception.
            LogEventHandler.DebugEventhandler onDebug = (s, e) => received.Add(e.Data);
            LogEventHandler.ExceptionEventhandler onError = (s, e) => received.Add(e.Data);
            LogEventHandler.Instance().OnDebugLog += onDebug;
            LogEventHandler.Instance().OnErrorLog += onError;
            try
            {
                CYVIVEXKernel.LogDebugOutput(null, 1, "first", null);
                // The pause keeps the two logs apart in time, and the time-ordering assertions
                // depend on that gap.
                Thread.Sleep(20);
                try
                {
                    // Throwing and catching the exception gives it a stack trace that includes
                    // this method, which the first test later finds in the view model's
                    // Stacktrace.
                    throw new InvalidOperationException("second");
                }
                catch (InvalidOperationException ex)
                {
                    CYVIVEXKernel.LogException(2, null, ex);
                }
            }
            finally
            {
                LogEventHandler.Instance().OnDebugLog -= onDebug;
                LogEventHandler.Instance().OnErrorLog -= onError;
            }
            return received;
        }

        [Fact]
        public void Logs_are_listed_newest_first_and_reordered_by_time_or_importance()
        {
            List<LogInformation> logs = RaiseDebugThenException();
            Assert.Equal(2, logs.Count);

            var list = new LoggingCollectionViewModel();
            foreach (LogInformation log in logs)
                list.AddNewLog(log);

            // The last log added is the exception, logs[1]. The default order puts it first, ahead
            // of the earlier debug log.
            Assert.Same(logs[1], list.LastAddedItem.Log);
            Assert.Equal(new[] { logs[1], logs[0] }, list.Select(l => l.Log));

            list.Ordermode = LoggingCollectionViewModel.OrderMode.TimeAscending;
            Assert.Equal(new[] { logs[0], logs[1] }, list.Select(l => l.Log));

            list.Ordermode = LoggingCollectionViewModel.OrderMode.CatDescending;
            // CatDescending puts the more important log first. Here that is the exception, shown
            // by its own view model type.
            var exception = Assert.IsType<ExceptionLogInformationViewModel>(list[0]);
            Assert.Contains(nameof(RaiseDebugThenException), exception.Stacktrace);
            Assert.True(list[0].LevelOfImportance > list[1].LevelOfImportance);

            list.Ordermode = LoggingCollectionViewModel.OrderMode.CatAscending;
            Assert.IsNotType<ExceptionLogInformationViewModel>(list[0]);
        }

        [Fact]
        public void New_logs_are_inserted_at_their_place_in_the_current_order()
        {
            List<LogInformation> logs = RaiseDebugThenException();
            var list = new LoggingCollectionViewModel { Ordermode = LoggingCollectionViewModel.OrderMode.CatAscending };

            // The logs are added in reverse order, but CatAscending still places the debug log
            // ahead of the exception.
            list.AddNewLog(logs[1]);
            list.AddNewLog(logs[0]);

            Assert.Equal(new[] { logs[0], logs[1] }, list.Select(l => l.Log));
        }
    }
}
