/*
 * Runs the example once from Main: it builds provider settings from App.config, registers a
 * provider and an in-memory document storage with the kernel, connects, logs in online, waits for
 * the root objects, commits one edited text property and prints each step. The provider, the
 * document storage and the sync manager are all tied to the one session key. A failed login ends
 * the run with exit code 1 before any content is read; otherwise the run ends with 0.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.DataProvider;
using CYVIVEX.DataProvider.Classes.ContentFactory;
using CYVIVEX.Kernel.Logging;
using CYVIVEX.Library;
using CYVIVEX.Library.Enum;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Examples.DataProviderExample
{
    /// <summary>
    /// Does what the app does around the data provider and no more: fills the kernel slots the app owns, hands the provider
    /// its object factory (no local content database, no external storage, as the web client does), connects to the web
    /// service named in App.config, logs in, reads the root objects, commits one change and prints what comes back.
    /// Usage: DataProviderExample.exe [login] [password]
    /// </summary>
    static class Program
    {
        const string SessionId = "example";

        static int Main(string[] args)
        {
            // Blocks on the async run so that its result becomes the process exit code.
            return Run(args).GetAwaiter().GetResult();
        }

        /// <summary>
        /// AppSettings gives null for a missing key, so the fallback applies; keys read without a
        /// fallback stay null.
        /// </summary>
        static string Setting(string key, string fallback = null) => ConfigurationManager.AppSettings[key] ?? fallback;

        static DataProviderSettings Settings()
        {
            var protocol = Setting("service:ContentProtocol", "http");
            var address = Setting("service:ContentAddress", "127.0.0.1");
            // int.Parse throws on a missing-digit or non-numeric port, which ends the run before
            // any connection is made.
            var port = int.Parse(Setting("service:ContentPort", "8733"));
            // Content and authentication share one protocol, server and port; only the service
            // paths differ, and any protocol other than "http" (e.g. "https") selects DotNet for
            // both services.
            return new DataProviderSettings
            {
                Application = Setting("service:Application"), Context = Setting("service:Context"),
                ConnectionTimeOut = int.Parse(Setting("service:ConnectionTimeOut", "300")),
                ContentProtocol = protocol, ContentServer = address, ContentPort = port, ContentService = Setting("service:ContentServicePath"),
                AuthProtocol = protocol, AuthServer = address, AuthPort = port, AuthService = Setting("service:USAMServicePath"),
                // Plain http goes to the services' SOAP11 (basicHttp) endpoints.
                ContentServiceConfig = protocol == "http" ? ServiceConfig.NonSecure : ServiceConfig.DotNet,
                AuthServiceConfig = protocol == "http" ? ServiceConfig.SOAP11 : ServiceConfig.DotNet
            };
        }

        static async Task<int> Run(string[] args)
        {
            // The login has no fallback and may be null; the password falls back to an empty
            // string.
            var login = args.Length > 0 ? args[0] : Setting("example:Login");
            var password = args.Length > 1 ? args[1] : Setting("example:Password", "");
            var settings = Settings();
            Console.WriteLine($"Web service: {settings.ContentProtocol}://{settings.ContentServer}:{settings.ContentPort}/{settings.ContentService}, USAM /{settings.AuthService}");

            // The kernel slots the app owns for this session: its data provider and its document storage.
            var provider = new DataProvider.DataProvider(new DataServiceObjectFactory(SessionId), null, null, SessionId);
            Kernel.Kernel.SetDataProvider(provider);
            Kernel.Kernel.SetDocumentStorage(new DocumentMemoryStorage(SessionId));
            LoggingHub.LogMessage += (sender, e) =>
            {
                // Only commit log messages are printed, one line per result: the second item as
                // the label, the third as success, and only the first line of the first item's
                // text.
                if (e is CommitLogArgs commit)
                    foreach (var result in commit.Results)
                        Console.WriteLine($"Commit {result.Item2} {(result.Item3 ? "succeeded" : "failed")}: {result.Item1.Split('\n')[0].Trim()}");
            };
            provider.MetaDefinitionsUpdated += (sender, e) =>
                Console.WriteLine($"Meta definitions: {e.Status}{(e.Error != null ? " - " + e.Error.GetBaseException().Message : "")}");

            provider.Connect(settings);
            var sync = Kernel.Kernel.GetSyncManager(SessionId);
            sync.SyncModeChanged += (sender, mode) => Console.WriteLine($"Sync mode: {mode}");

            var result = provider.TryOnlineLogin(login, password);
            Console.WriteLine($"Login of '{login}': {result.Type}{(result.AuthenticationResult != null ? ", error code " + result.AuthenticationResult.ErrorCode : "")}");
            if (result.Type != LoginResultType.Success)
            {
                // A failed login without an authentication result means the service never
                // answered, as opposed to rejecting the credentials.
                if (result.AuthenticationResult == null)
                    Console.WriteLine("The web service did not answer (is its start running on this machine?).");
                // The sync manager fetched after connecting is deinitialized before the early
                // return.
                sync.Deinitialize();
                return 1;
            }

            var ready = new TaskCompletionSource<bool>();
            // The handler is attached before Connect so that a raise during the connect is not
            // missed; TrySetResult ignores any later raises.
            provider.InfrastructureAndRootObjectsAvailable += sender => ready.TrySetResult(true);
            await provider.Connect(login, "example", password, SyncMode.Online);
            // With the default time-out of 300 the wait is five minutes; on time-out the run goes
            // on and reads whatever roots exist.
            if (await Task.WhenAny(ready.Task, Task.Delay(TimeSpan.FromSeconds(settings.ConnectionTimeOut))) != ready.Task)
                Console.WriteLine("No root objects came within the connection time-out.");

            var roots = provider.GetRootObjects();
            Console.WriteLine($"Root objects: {roots?.Count ?? 0}");
            // A null root list counts as empty, both in the count above and here.
            foreach (var root in roots ?? new IWinXContent[0])
                Console.WriteLine($"  {root.UID}  {string.Join(" / ", root.DisplayStrings ?? new string[0])}  (version {root.Version})");

            // One change: the first root's first text property gets a mark, and is committed.
            var changed = roots?.Select(r => new { Content = r, Property = r.PropertyValues().OfType<IProperty<string>>().FirstOrDefault() })
                .FirstOrDefault(x => x.Property != null);
            if (changed != null)
            {
                // A null value becomes " *"; "abc" becomes "abc *".
                changed.Property.Value = (changed.Property.Value ?? "") + " *";
                changed.Content.Save();
                // The object is first saved locally, then committed through the session's sync
                // manager.
                await sync.Commit(changed.Content);
                // The local copy is read again by UID so the printed value and version are those
                // after the commit.
                var back = provider.GetLocalContentObject(changed.Content.UID);
                Console.WriteLine($"After the commit: {changed.Property.ID} = '{((IProperty<string>)back.PropertyValues().First(p => p.ID == changed.Property.ID)).Value}', version {back.Version}");
            }

            provider.Disconnect();
            return 0;
        }
    }
}
