/*
 * Drives the WinX DataProvider against the local service from Session. The steps are: connect in
 * manual mode and log in, read root objects and content levels, edit and commit a content, and
 * load children on demand, also while the service is down. A read returns what is cached at once
 * and raises an update event when the service's answer arrives. Each test therefore subscribes
 * first through Next, repeats the read after the event and bounds the wait with Within. Another
 * test checks that ContentChanged from an external content storage reaches the provider's own
 * listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.WinX.DataProvider;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Interfaces;
using Xunit;
using static CYVIVEX.Tests.WinXSync.Session;

namespace CYVIVEX.Tests.WinXSync
{
    public class DataProviderTests
    {
        /// <summary>
        /// The handler completes the task with the event's count. It stays subscribed afterwards,
        /// and TrySetResult ignores any later events.
        /// </summary>
        static Task<int> Next(System.Action<DataUpdateHandler> subscribe)
        {
            var done = new TaskCompletionSource<int>();
            subscribe((sender, count) => done.TrySetResult(count));
            return done.Task;
        }

        [Fact]
        public async Task LevelsAreAnsweredFromTheRamCacheAndAManualCommitReachesTheService()
        {
            using (var s = new Session())
            {
                // The app's part: the kernel's provider slot, the settings, the connect in manual mode and the login.
                var provider = new DataProvider(s.Factory, null, null);
                CYVIVEX.Kernel.Kernel.DataProvider = provider;
                Assert.True(provider.Connect(s.Settings()));
                Assert.True(await provider.Connect("anna", "default", ServiceSide.Password, SyncMode.Manual, null));
                Assert.Equal(LoginResultType.Success, provider.TryOnlineLogin("anna", ServiceSide.Password).Type);

                var roots = Next(h => provider.RootObjectsUpdated += h);
                var first = (DataProviderContentResult)provider.GetRootObjects();
                // Nothing is cached on the first read, so LoadData is true and the list is empty;
                // the roots arrive later through RootObjectsUpdated.
                Assert.True(first.LoadData);
                Assert.Empty(first.ResultList);
                await Within(roots);
                Assert.Equal(new[] { "P-1" }, ((DataProviderContentResult)provider.GetRootObjects()).ResultList.Select(r => Name(r).Value));

                // The pump's children are not known yet: the level is asked for; once it came, the cache answers.
                var level = Next(h => provider.ContentLevelsUpdated += h);
                Assert.Empty(((DataProviderContentResult)provider.GetNextContentLevel(PumpId)).ResultList);
                await Within(level);
                var children = ((DataProviderContentResult)provider.GetNextContentLevel(PumpId)).ResultList;
                Assert.Equal(new[] { "Impeller", "Seal" }, children.Select(c => Name(c).Value).OrderBy(n => n));
                // The cache gives the seal's only parent, the pump.
                Assert.Equal(new[] { PumpId }, ((DataProviderContentResult)provider.GetPreviousContentLevel(SealId)).ResultList.Select(p => p.UID));

                var seal = children.Single(c => c.UID == SealId);
                Name(seal).Value = "Seal (worn)";
                var submitted = Next(h => provider.ContentObjectSubmitted += h);
                // The edited seal is sent to the service, and ContentObjectSubmitted marks that
                // sending has finished.
                Assert.True(provider.ManualCommitContent(new[] { seal }));
                await Within(submitted);

                // The service received exactly one content: the seal, whose single string property
                // carries the new name. The local copy holds the same value.
                var sent = s.Server.Received.Single();
                Assert.Equal(SealId, sent.UID);
                Assert.Equal("Seal (worn)", ((CYVIVEX.Service.TypePropertyValue<string>)sent.PropertyValues.Single()).Value);
                Assert.Equal("Seal (worn)", Name(provider.GetLocalContentObject(SealId)).Value);
                Assert.True(provider.Disconnect());
            }
        }

        /// <summary>
        /// This stub stores nothing and has no children; only its ContentChanged event matters to
        /// the test below.
        /// </summary>
        sealed class ExternalStorage : IExternalContentStorage
        {
            public event ContentCreatedHandler ContentCreated;
            public event ContentCreatedHandler ContentChanged;
            public void AddAnonymousObjects(Guid parent, Guid metaID, IList<object> objectList) { }
            public List<IWinXContent> GetChildContentObjects(Guid parentUID) => new List<IWinXContent>();
            public void Change(IDataProviderResult e) => ContentChanged?.Invoke(this, e);
        }

        [Fact]
        public void ContentChangesOfTheExternalStorageReachTheProvidersListeners()
        {
            var external = new ExternalStorage();
            // The external storage is the fourth argument. The provider is never connected,
            // because passing the event on needs no service.
            var provider = new DataProvider(new CYVIVEX.WinX.DataProvider.Classes.ContentFactory.DataServiceObjectFactory(), null, null, external);
            IDataProviderResult seen = null;
            provider.ContentChanged += (sender, e) => seen = e;
            var change = new DataProviderContentResult { ResultList = new List<IWinXContent>() };
            external.Change(change);
            // The provider passes the same result instance on unchanged.
            Assert.Same(change, seen);
        }

        [Fact]
        public void ChildrenLoadOnDemandAndALoadFailingWhileTheServiceIsDownEndsQuietly()
        {
            // Not async: xunit then waits for the async void loads started on this thread and fails on an exception leaving them.
            using (var s = new Session())
            {
                var provider = new DataProvider(s.Factory, null, null);
                CYVIVEX.Kernel.Kernel.DataProvider = provider;
                Assert.True(provider.Connect(s.Settings()));
                Assert.True(Task.Run(() => provider.Connect("anna", "default", ServiceSide.Password, SyncMode.Manual, null)).Result);
                Assert.Equal(LoginResultType.Success, provider.TryOnlineLogin("anna", ServiceSide.Password).Type);

                var loaded = new TaskCompletionSource<bool>();
                provider.ContentChanged += (sender, e) =>
                {
                    // Completes only for a change that carries the seal and ignores every other
                    // change.
                    if ((e as DataProviderContentResult)?.ResultList?.Any(c => c.UID == SealId) == true) loaded.TrySetResult(true);
                };
                // The load starts on a pool thread. The 20-second Wait on the test thread fails
                // the test if the seal never arrives.
                Task.Run(() => provider.LoadOnDemandChildren(new[] { SealId }));
                Assert.True(loaded.Task.Wait(20000));
                Assert.Equal("Seal", Name(provider.GetLocalContentObject(SealId)).Value);

                // With the service down, loading the impeller's children fails. The test passes if
                // that failure ends without an exception reaching xunit.
                s.Server.Down = true;
                provider.LoadOnDemandChildren(new[] { ImpellerId });
            }
        }
    }
}
