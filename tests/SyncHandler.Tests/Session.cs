/*
 * Sets up one sync session against an in-process ServiceSide. It defines two meta classes, Pump
 * and Manual, the latter classified as a file document, and four contents: a pump with two child
 * pumps, and a manual with file type *.pdf. It then puts a fresh DataProvider and in-memory
 * document storage in the kernel's slots under a new session id and connects with settings
 * pointing at the local server's port. Start must be called next to log in and wait for the root
 * objects; Dispose disconnects and stops the server. The static Within and WaitUntil helpers put a
 * time limit on waits.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.DataProvider;
using CYVIVEX.DataProvider.Classes.ContentFactory;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library;
using CYVIVEX.Library.Enum;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Service;
using CYVIVEX.SyncHandler.Classes;
using Xunit;

namespace CYVIVEX.Tests.SyncHandler
{
    /// <summary>
    /// One client session as the app joins it: its own data provider and document storage in the kernel's slots, the sync
    /// manager created by Connect(settings), against a service holding a pump (with two sub-pumps) and a manual (a file document)
    /// as root objects.
    /// </summary>
    sealed class Session : IDisposable
    {
        /// <summary>
        /// Static, so these ids are shared by every session created in the same run.
        /// </summary>
        public static readonly Guid PumpClass = Guid.NewGuid(), ManualClass = Guid.NewGuid(), NameId = Guid.NewGuid(), FileTypeId = Guid.NewGuid(),
            PumpId = Guid.NewGuid(), ManualId = Guid.NewGuid(), ImpellerId = Guid.NewGuid(), SealId = Guid.NewGuid();

        public readonly ServiceSide Server = new ServiceSide();
        /// <summary>
        /// The kernel's slots and the sync manager are keyed by this id.
        /// </summary>
        public readonly string Id = Guid.NewGuid().ToString();
        public readonly DataProvider.DataProvider Provider;
        public readonly DataProviderSettings Settings;
        public SyncManager Sync => (SyncManager)Kernel.Kernel.GetSyncManager(Id);

        public Session()
        {
            // Only Manual carries the file-document classification and the file type property.
            Server.Definitions = new Service.MetaDefinition[]
            {
                Definition(PumpClass, "Pump", new Guid[0], Text(NameId, "Name")),
                Definition(ManualClass, "Manual", new[] { FileDocumentClassification.GUID }, Text(NameId, "Name"), Text(FileTypeId, FileDocumentClassification.FILETYPE_PROPERTY_NAME))
            };
            Add(PumpId, PumpClass, "P-1");
            Add(ManualId, ManualClass, "Manual", "*.pdf");
            Add(ImpellerId, PumpClass, "Impeller");
            Add(SealId, PumpClass, "Seal");
            // Only the pump and the manual are roots; impeller and seal are reached only as the
            // pump's children.
            Server.Roots.AddRange(new[] { PumpId, ManualId });
            Server.Children[PumpId] = new[] { ImpellerId, SealId }.ToList();

            Provider = new DataProvider.DataProvider(new DataServiceObjectFactory(Id), null, null, Id);
            Kernel.Kernel.SetDataProvider(Provider);
            Kernel.Kernel.SetDocumentStorage(new DocumentMemoryStorage(Id));
            Provider.Connect(Settings = new DataProviderSettings
            {
                Application = "MRO", Context = "PLANT", ConnectionTimeOut = 10,
                AuthProtocol = "http", AuthServer = "127.0.0.1", AuthPort = Server.Port, AuthService = ServiceSide.UsamService, AuthServiceConfig = ServiceConfig.SOAP11,
                ContentProtocol = "http", ContentServer = "127.0.0.1", ContentPort = Server.Port, ContentService = ServiceSide.ContentService, ContentServiceConfig = ServiceConfig.NonSecure
            });
        }

        static Service.MetaDefinition Definition(Guid id, string name, Guid[] classifications, params Service.MetaProperty[] properties) =>
            new Service.DTO.V250.MetaDefinition(ServiceVersions.V240) { ID = id, DisplayString = name, Classifications = classifications, MetaProperties = properties };

        static Service.MetaProperty Text(Guid id, string name) => new Service.DTO.V262.MetaProperty { ID = id, Name = name, PropertyType = (int)PropertyTypes.String };

        void Add(Guid id, Guid metaClass, string name, string fileType = null)
        {
            // Name is always the first value; a file type, when given, is appended second, so the
            // manual gets Manual then *.pdf.
            var values = new PropertyValue[] { new TypePropertyValue<string> { MetaPropertyID = NameId, Value = name } };
            if (fileType != null)
                values = values.Concat(new[] { new TypePropertyValue<string> { MetaPropertyID = FileTypeId, Value = fileType } }).ToArray();
            Server.Contents[id] = new CyvivexContent { UID = id, MetaClassID = metaClass, Version = 1, DisplayStrings = new[] { name }, PropertyValues = values };
        }

        /// <summary>Logs in, connects online and waits until the root and infrastructure objects have come.</summary>
        public async Task Start()
        {
            // Subscribed before login and connect, so the event can't come before the handler is
            // attached; TrySetResult ignores later raises.
            var ready = new TaskCompletionSource<bool>();
            Provider.InfrastructureAndRootObjectsAvailable += sender => ready.TrySetResult(true);
            Assert.Equal(LoginResultType.Success, Provider.TryOnlineLogin("anna", ServiceSide.Password).Type);
            Assert.True(await Provider.Connect("anna", "default", ServiceSide.Password, SyncMode.Online));
            // Throws TimeoutException after 20 seconds if the roots never arrive.
            await Within(ready.Task);
        }

        /// <summary>
        /// Single throws unless the content has exactly one name value.
        /// </summary>
        public static IProperty<string> Name(IContent content) => (IProperty<string>)content.PropertyValues().Single(p => p.MetaUID == NameId);

        public static async Task<T> Within<T>(Task<T> task, int seconds = 20)
        {
            await Within((Task)task, seconds);
            // The await above has completed the task or thrown, so Result does not block.
            return task.Result;
        }

        public static async Task Within(Task task, int seconds = 20)
        {
            // WhenAny returns the delay if it finishes first; seconds 20 waits 20000 ms. The task
            // is not cancelled on timeout.
            if (await Task.WhenAny(task, Task.Delay(seconds * 1000)) != task)
                throw new TimeoutException();
            // Awaited again so a faulted or cancelled task throws its own exception here.
            await task;
        }

        /// <summary>Awaits (never blocks: the test may go on on the sync handler's own thread) until the condition holds.</summary>
        public static async Task WaitUntil(Func<bool> condition, int seconds = 20)
        {
            // Polls every 50 ms against a deadline in local clock time.
            var until = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > until) throw new TimeoutException();
                await Task.Delay(50);
            }
        }

        public void Dispose()
        {
            // Disconnects the provider before stopping the server it talks to.
            Provider.Disconnect();
            Server.Dispose();
        }
    }
}
