/*
 * Checks DataProviderAwaitable.ConnectAwaitable against the local service side: a wrong password
 * gives false and the right one gives true. The root objects then load through the login's
 * session. Every awaited step is bounded by Within.
 */
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.WinX.DataProvider;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Enum;
using Xunit;
using static CYVIVEX.Tests.WinXSync.Session;

namespace CYVIVEX.Tests.WinXSync
{
    public class ConnectAwaitableTests
    {
        [Fact]
        public async Task AWrongPasswordReturnsFalseAndTheRightOneKeepsTheLoginsSession()
        {
            using (var s = new Session())
            {
                var provider = new DataProviderAwaitable(s.Factory, null, null);
                CYVIVEX.Kernel.Kernel.DataProvider = provider;
                var settings = s.Settings();
                settings.InitialSyncMode = SyncMode.Manual;
                // ConnectAwaitable runs on a pool thread, and Within limits the wait to 20
                // seconds.
                Assert.False(await Within(Task.Run(() => provider.ConnectAwaitable("anna", "wrong", settings))));

                // Manual mode brings no connection event: the wait ends after TimeOut. The login's token reads the roots.
                provider.TimeOut = 500;
                Assert.True(await Within(Task.Run(() => provider.ConnectAwaitable("anna", ServiceSide.Password, settings))));
                var roots = new TaskCompletionSource<int>();
                provider.RootObjectsUpdated += (sender, count) => roots.TrySetResult(count);
                // This first call only starts the load. The second call, made after
                // RootObjectsUpdated, answers the pump from the cache.
                provider.GetRootObjects();
                await Within(roots.Task);
                Assert.Equal(new[] { "P-1" }, ((DataProviderContentResult)provider.GetRootObjects()).ResultList.Select(r => Name(r).Value));
            }
        }
    }
}
