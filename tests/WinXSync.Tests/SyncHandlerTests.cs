/*
 * Drives the WinX SyncHandler against ServiceSide through a Session that supplies settings, a
 * content factory and the server. The tests cover login and token renewal, stopping after repeated
 * unavailability, service polling across a second Initialize, and the task queue order. The
 * handler finishes its work asynchronously, so each test turns the handler's events into tasks and
 * awaits them through Within. Each handler is Deinitialized before its Session is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service.DTO.V260;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.SyncHandler.Classes.TaskManagement;
using Xunit;
using static CYVIVEX.Tests.WinXSync.Session;
using WinXSyncHandler = CYVIVEX.WinX.SyncHandler.SyncHandler;

namespace CYVIVEX.Tests.WinXSync
{
    public class SyncHandlerTests
    {
        static IList<CredentialInformation> Anna(string password) => new[] { new CredentialInformation { UserName = "anna", Password = password } };

        /// <summary>
        /// Subscribe before submitting so a fast completion is not missed. TrySetResult is used
        /// because the handler stays subscribed and later completions must not throw.
        /// </summary>
        static Task<SyncHandlerResult> NextUpdate(WinXSyncHandler sync)
        {
            var done = new TaskCompletionSource<SyncHandlerResult>();
            sync.UpdateTaskCompleted += (sender, e) => done.TrySetResult(e);
            return done.Task;
        }

        [Fact]
        public async Task LoginGivesATokenThatIsRenewedWhenTheServiceFindsItExpired()
        {
            using (var s = new Session())
            {
                var sync = new WinXSyncHandler(s.Settings(), s.Factory);
                // The failed attempt is still recorded, so Logins[0] is this one and the
                // successful login that gets T1 is Logins[1].
                Assert.Equal(LoginResultType.Failed, sync.Login(Anna("wrong"), false).Type);
                Assert.Equal(LoginResultType.Success, sync.Login(Anna(ServiceSide.Password), false).Type);
                Assert.Equal(TaskExecutionState.Started, sync.State);

                // Expiring T1 makes the next update call answer 401.
                s.Server.Expire("T1");
                var update = NextUpdate(sync);
                sync.SubmitUpdateTask(new List<IContent> { s.Factory.CreateContentInstance(PumpId, 1, s.Factory.GetExistingMetaDefinitionInstance(PumpClass)) });

                Assert.Null((await Within(update)).Error);
                // The service refused T1 (401); the handler logged in again with T1 as the old token and sent the update with T2.
                Assert.Equal(new[] { "update:T2" }, s.Server.CallsOf("update"));
                // The three logins are the failed one, the one that got T1 and the renewal.
                Assert.Equal(3, s.Server.Logins.Count);
                // On the first successful login oldToken is absent, so the header lookup gives
                // null.
                Assert.Equal(new[] { "anna", ServiceSide.Password, null, "260", "MRO", "PLANT", "tablet-7" },
                    new[] { "loginName", "password", "oldToken", "serviceVersion", "appName", "contextName", "deviceName" }.Select(h => s.Server.Logins[1][h]));
                Assert.Equal("T1", s.Server.Logins[2]["oldToken"]);
                sync.Deinitialize();
            }
        }

        [Fact]
        public async Task AServiceThatStaysUnavailableStopsTheTaskExecution()
        {
            using (var s = new Session())
            {
                var sync = new WinXSyncHandler(s.Settings(), s.Factory);
                var threshold = new TaskCompletionSource<bool>();
                sync.ConnectionErrorThresholdExceeded += () => threshold.TrySetResult(true);
                Assert.Equal(LoginResultType.Success, sync.Login(Anna(ServiceSide.Password), false).Type);

                // Going down before submitting makes every content call fail in Admitted.
                s.Server.Down = true;
                var update = NextUpdate(sync);
                sync.SubmitUpdateTask(new List<IContent> { s.Factory.CreateContentInstance(PumpId, 1, s.Factory.GetExistingMetaDefinitionInstance(PumpClass)) });

                // Tried twice (2 s apart), then reported; the second unavailable answer reaches the threshold.
                Assert.IsType<WebServiceUnavailableException>((await Within(update)).Error.InnerException);
                Assert.True(await Within(threshold.Task));
                Assert.Equal(TaskExecutionState.Stopped, sync.State);
                // Admitted throws before Log runs, so no update call is recorded.
                Assert.Empty(s.Server.CallsOf("update"));
                sync.Deinitialize();
            }
        }

        [Fact]
        public async Task InitializedAgainTheHandlerPollsOnlyThroughItsNewService()
        {
            using (var s = new Session())
            {
                var sync = new WinXSyncHandler(s.Settings(), s.Factory);
                int reestablished = 0;
                var first = new TaskCompletionSource<bool>();
                sync.ConnectionReestablished += () => { reestablished++; first.TrySetResult(true); };
                s.Server.Down = true;

                // A polling that runs goes on after the new Initialize and reports the service back.
                sync.StartServicePolling(0, 50);
                sync.Initialize(s.Settings(), s.Factory);
                s.Server.Down = false;
                Assert.True(await Within(first.Task));
                sync.StopServicePolling();

                // Stopped after a new Initialize, no polling is left to report it again.
                s.Server.Down = true;
                sync.StartServicePolling(0, 50);
                sync.Initialize(s.Settings(), s.Factory);
                // Polling is stopped before the service comes back, so reestablished must stay at
                // 1 through the wait.
                sync.StopServicePolling();
                s.Server.Down = false;
                await Task.Delay(1000);
                Assert.Equal(1, reestablished);
                sync.Deinitialize();
            }
        }

        [Fact]
        public void QueuedTasksAreTakenInTheOrderTheyCameWithARetryFirst()
        {
            var storage = new TaskStorage();
            TaskInfo first = new UpdateTask(), second = new UpdateTask(), retried = new GetRootObjectsTask();
            storage.AddTask(first);
            storage.AddTask(second);
            // The second argument true puts the task at the head of the queue.
            storage.AddTask(retried, true);

            // The array initializer calls GetNextTask left to right. Each call takes the current
            // head, so the order seen is the order taken.
            Assert.Equal(new[] { retried, first, second }, new[] { storage.GetNextTask(), storage.GetNextTask(), storage.GetNextTask() });
        }
    }
}
