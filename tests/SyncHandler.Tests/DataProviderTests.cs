/*
 * Drives the data provider of a Session against its server side. Within, WaitUntil, Name and the
 * fixed IDs come from Session through the static import. The provider methods return cached
 * results at once and hand out an update task, which is awaited with Within before the next
 * assertion. The first test expects the root objects and a content level to be fetched from the
 * server once and then answered from the cache, and a saved local edit to be listed as changed
 * until it is reverted. The second test expects a pasted copy to get a new UID but keep its
 * original's property values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.Library;
using Xunit;
using static CYVIVEX.Tests.SyncHandler.Session;

namespace CYVIVEX.Tests.SyncHandler
{
    public class DataProviderTests
    {
        [Fact]
        public async Task RootAndNextLevelAreAnsweredFromTheRamCacheAndALocalChangeIsReverted()
        {
            using (var s = new Session())
            {
                await s.Start();
                Task update;

                // The returned roots are filled once the update task completes, and only one roots
                // call reaches the server.
                var roots = s.Provider.GetRootObjects(out update);
                await Within(update);
                Assert.Equal(new[] { "Manual", "P-1" }, roots.Select(r => Name(r).Value).OrderBy(n => n));
                Assert.Single(s.Server.CallsOf("roots"));

                // The first request only knows what is cached (nothing yet) and fetches the level; within the expiry time the
                // next one is answered from the cache alone.
                Assert.Empty(s.Provider.GetNextContentLevel(PumpId, out update));
                await Within(update);
                var level = s.Provider.GetNextContentLevel(PumpId, out update);
                await Within(update);
                Assert.Equal(new[] { "Impeller", "Seal" }, level.Select(c => Name(c).Value).OrderBy(n => n));
                // Two requests for the level led to a single server call.
                Assert.Single(s.Server.CallsOf("level:" + PumpId));
                // The parent of the seal is looked up without reloading.
                Assert.Equal(new[] { PumpId }, s.Provider.GetPreviousContentLevel(SealId, false).Select(p => p.UID));

                var seal = level.Single(c => c.UID == SealId);
                // Saving the renamed seal lists it as the only changed object.
                Name(seal).Value = "Seal (worn)";
                seal.Save();
                Assert.Equal(new[] { SealId }, s.Provider.GetAllChangedContentObjects().Select(c => c.UID));

                // Revert is expected to report success, restore the cached name and clear the
                // changed list.
                Assert.True(await s.Provider.RevertLocalChanges(seal));

                Assert.Equal("Seal", Name(s.Provider.GetLocalContentObject(SealId)).Value);
                Assert.Empty(s.Provider.GetAllChangedContentObjects());
            }
        }

        [Fact]
        public async Task APastedCopyKeepsThePropertyValuesOfItsOriginal()
        {
            using (var s = new Session())
            {
                // The definitions are changed before Start, so the provider gets the changed set
                // when it starts.
                s.Server.Definitions[0].ChildDefinitions = new[] { PumpClass };
                await s.Start();
                Task update;
                s.Provider.GetNextContentLevel(PumpId, out update);
                await Within(update);
                // Pasting waits until the provider has finished initializing.
                await WaitUntil(() => !s.Provider.Initializing);
                var impeller = s.Provider.GetLocalContentObject(ImpellerId);

                // The seal is copied by UID and pasted under the impeller.
                Assert.True(s.Provider.Copy(new PasteParameter { Uids = new List<Guid> { SealId } }));
                Assert.True(await Within(s.Provider.Paste(impeller)));

                // The impeller's single child is the copy: it has a new UID and the seal's name.
                var copy = s.Provider.GetLocalContentObject(impeller.ChildUIDs.Single());
                Assert.NotEqual(SealId, copy.UID);
                Assert.Equal("Seal", Name(copy).Value);
            }
        }
    }
}
