/*
 * Runs the sync manager against the fake server a Session holds, checking login and token renewal,
 * the order and merging of commits, the offline switch and its return, service polling and a
 * relation update. Each test awaits Start before anything else, acts through the content provider
 * or the sync handler, and then checks what the server logged, the current token, the task count
 * or the sync mode. Most tests note Server.Calls.Count first and compare only the calls after it,
 * so whatever Start sent is left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.Library.Enum;
using Xunit;
using static CYVIVEX.Tests.SyncHandler.Session;

namespace CYVIVEX.Tests.SyncHandler
{
    public class SyncManagerTests
    {
        [Fact]
        public async Task LoginGivesATokenThatIsRenewedWhenTheServiceFindsItExpired()
        {
            using (var s = new Session())
            {
                await s.Start();
                Assert.Equal("T1", s.Sync.AuthService.Token);
                // Logins keeps the fields of each login request in order, so index 0 is the login
                // Start made.
                Assert.Equal("anna", s.Server.Logins[0]["loginName"]);

                // From here the server refuses T1, so the next request made with it fails.
                s.Server.Expire("T1");
                await Within(s.Sync.UpdateRootObjects(true));

                // The refused request was retried once the login had been repeated with the expired token.
                Assert.Equal("T2", s.Sync.AuthService.Token);
                // The second login hands the refused token back as oldToken, and the server
                // answers it with T2.
                Assert.Equal("T1", s.Server.Logins[1]["oldToken"]);
                Assert.Equal(2, s.Server.CallsOf("roots").Length);
            }
        }

        [Fact]
        public async Task CommitCreatesNewObjectsThenUpdatesChangedOnesThenUploadsChangedFiles()
        {
            using (var s = new Session())
            {
                await s.Start();
                var pump = s.Provider.GetLocalContentObject(PumpId);
                // The new object takes the pump's own meta definition and is created under the
                // pump, so the server must log its create with the pump as owner.
                var added = s.Provider.CreateNewContentObject(pump.MetaDefinition, PumpId);
                Name(added).Value = "P-2";
                added.Save();
                Name(pump).Value = "P-1 (renamed)";
                pump.Save();
                var manual = s.Provider.GetLocalContentObject(ManualId);
                // The file goes into the session's document storage first; OnDocumentFileChanged
                // then marks the manual as a document whose file is to be uploaded.
                await Kernel.Kernel.GetDocumentStorage(s.Id).SaveDocument(s.Provider.GetDocumentInfo(manual), new byte[] { 1, 2, 3 });
                s.Provider.OnDocumentFileChanged(manual);
                var before = s.Server.Calls.Count;

                // A null list commits everything pending: the new object, the renamed pump and the
                // manual's file.
                await Within(s.Sync.Commit((List<Guid>)null));

                // Creations come first, then updates, then uploads, and the upload names the
                // manual's file type.
                Assert.Equal(new[] { $"create:{added.UID} under {PumpId}", $"update:{PumpId}", $"upload:{ManualId} *.pdf" }, s.Server.Calls.Skip(before));
                Assert.Equal(new byte[] { 1, 2, 3 }, s.Server.Files[ManualId]);
                // The server's answers replace the local objects: nothing is left to commit.
                Assert.Empty(s.Provider.GetChangedObjects().Concat(s.Provider.GetNewObjects()));
                // The pump read again from the provider is the one the server answered, and it now
                // lists the new child.
                Assert.Contains(added.UID, s.Provider.GetLocalContentObject(PumpId).ChildUIDs);
            }
        }

        [Fact]
        public async Task PendingCommitsAreMergedIntoOneRequest()
        {
            using (var s = new Session())
            {
                await s.Start();
                // Loading the pump's level brings the impeller and the seal into the provider;
                // without it they could not be read or changed locally.
                await Within(LevelOf(s, PumpId));
                var impeller = s.Provider.GetLocalContentObject(ImpellerId);
                var seal = s.Provider.GetLocalContentObject(SealId);
                Name(impeller).Value = "Impeller 2";
                impeller.Save();
                Name(seal).Value = "Seal 2";
                seal.Save();
                var before = s.Server.Calls.Count;

                // With execution stopped both commits wait in the queue, so the second can join
                // the first instead of running after it.
                s.Sync.StopTaskExecution();
                s.Sync.SyncHandler.Commit(new[] { ImpellerId });
                s.Sync.SyncHandler.Commit(new[] { SealId, ImpellerId });
                // Commits of {impeller} and {seal, impeller} end as one task covering both
                // objects.
                Assert.Equal(1, s.Sync.TaskCount);
                s.Sync.StartTaskExecution();

                await WaitUntil(() => s.Sync.TaskCount == 0 && s.Server.Calls.Count > before);
                // The server logs one update with the UIDs joined in sorted order, so each object
                // appears there once although the impeller was committed twice.
                var expected = string.Join(",", new[] { ImpellerId, SealId }.OrderBy(u => u));
                Assert.Equal(new[] { "update:" + expected }, s.Server.Calls.Skip(before));
            }
        }

        [Fact]
        public async Task EveryCallerOfMergedCommitsGetsTheMergedResult()
        {
            using (var s = new Session())
            {
                await s.Start();
                await Within(LevelOf(s, PumpId));
                var impeller = s.Provider.GetLocalContentObject(ImpellerId);
                var seal = s.Provider.GetLocalContentObject(SealId);
                Name(impeller).Value = "Impeller 3";
                impeller.Save();
                Name(seal).Value = "Seal 3";
                seal.Save();

                s.Sync.StopTaskExecution();
                // Each Commit call returns its own task, taken while execution is stopped, so both
                // calls are queued before anything runs.
                var first = s.Sync.SyncHandler.Commit(new[] { ImpellerId });
                var second = s.Sync.SyncHandler.Commit(new[] { SealId });
                s.Sync.StartTaskExecution();

                var merged = await Within(second);
                // Both callers get the very same result object, which holds the answers for both
                // objects.
                Assert.Same(merged, await Within(first));
                Assert.Equal(new[] { ImpellerId, SealId }.OrderBy(u => u), merged.Select(r => r.Content.UID).OrderBy(u => u));
            }
        }

        [Fact]
        public async Task AFailingServerSwitchesToOfflineAndBackOnceTheConnectionIsStable()
        {
            using (var s = new Session())
            {
                await s.Start();
                var modes = new List<SyncMode>();
                // Mode changes may be raised on another thread than the test's, so the list is
                // locked both here and when it is counted.
                s.Sync.SyncModeChanged += (sender, mode) => { lock (modes) modes.Add(mode); };
                s.Server.Down = true;

                // With the server down the call fails with WebServiceUnavailableException, and the
                // sync manager then switches itself to Offline.
                await Assert.ThrowsAsync<Library.Classes.WebServiceUnavailableException>(() => Within(s.Sync.UpdateRootObjects(true)));
                await WaitUntil(() => modes.Contains(SyncMode.Offline));
                // Going offline leaves no queued tasks behind.
                Assert.Equal(0, s.Sync.TaskCount);
                // Two seconds later the mode is still Offline while the server stays down.
                await Task.Delay(2000);
                Assert.Equal(SyncMode.Offline, s.Sync.SyncMode);
                // Version calls made while the server was down; the range check below requires one
                // or two of them.
                var polledWhileDown = s.Server.CallsOf("version").Length;
                s.Server.Down = false;

                // The connection has to answer for 15 seconds, polled every 5, before the mode comes back.
                await WaitUntil(() => modes.Count == 2, 30);
                Assert.Equal(new[] { SyncMode.Offline, SyncMode.Online }, modes.ToArray());
                Assert.InRange(polledWhileDown, 1, 2);
                // The version calls in all stay between 4 and 6: those made while the server was
                // down plus the polls that saw the connection answer again before the mode came
                // back.
                Assert.InRange(s.Server.CallsOf("version").Length, 4, 6);
                // Back online, fetching the root objects works again.
                await Within(s.Sync.UpdateRootObjects(true));
                Assert.Equal(2, s.Server.CallsOf("roots").Length);
            }
        }

        [Fact]
        public async Task ConnectedAgainTheSyncHandlerPollsOnlyThroughItsNewService()
        {
            using (var s = new Session())
            {
                await s.Start();
                var handler = s.Sync.SyncHandler;
                int reestablished = 0;
                var first = new TaskCompletionSource<bool>();
                s.Sync.ConnectionReestablished += () => { reestablished++; first.TrySetResult(true); };
                s.Server.Down = true;

                // A polling that runs goes on after the new connect and reports the service back.
                handler.StartServicePolling(0, 50);
                Assert.True(s.Provider.Connect(s.Settings));
                s.Server.Down = false;
                await Within(first.Task);
                handler.StopServicePolling();

                // Stopped after a new connect, no polling is left to report it again.
                s.Server.Down = true;
                handler.StartServicePolling(0, 50);
                Assert.True(s.Provider.Connect(s.Settings));
                handler.StopServicePolling();
                s.Server.Down = false;
                await Task.Delay(1000);
                // After a second with the server up, the count still shows only the report from
                // the first round.
                Assert.Equal(1, reestablished);
            }
        }

        [Fact]
        public async Task AnObjectMovedToAnotherParentStaysLocal()
        {
            using (var s = new Session())
            {
                await s.Start();
                await Within(LevelOf(s, PumpId));
                var toSave = new List<Library.Interfaces.IWinXContent>();
                var toRemove = new List<Library.Interfaces.IWinXContent>();
                var toRemoveWithEvent = new List<Library.Interfaces.IWinXContent>();

                // Both relations name the seal as child, the pump one flagged true and the manual
                // one flagged false; the result lists collect what is saved, removed, and removed
                // with an event.
                s.Sync.UpdateRelations(new Library.Interfaces.IServiceRelation[]
                {
                    new Library.Classes.ServiceRelation(Library.Interfaces.ServiceRelationType.Any, PumpId, SealId, true),
                    new Library.Classes.ServiceRelation(Library.Interfaces.ServiceRelationType.Any, ManualId, SealId, false)
                }, toSave, toRemove, toRemoveWithEvent);

                // The seal is not removed with an event; it is saved with the manual as its only
                // parent.
                Assert.DoesNotContain(toRemoveWithEvent, c => c.UID == SealId);
                Assert.Equal(new[] { ManualId }, toSave.Single(c => c.UID == SealId).ParentUIDs);
            }
        }

        /// <summary>
        /// GetNextContentLevel hands the level's update task out through its out parameter;
        /// returning it lets tests await the level before reading its objects.
        /// </summary>
        static Task LevelOf(Session s, Guid parent)
        {
            Task update;
            s.Provider.GetNextContentLevel(parent, out update);
            return update;
        }
    }
}
