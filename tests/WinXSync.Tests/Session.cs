using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service;
using CYVIVEX.WinX.DataProvider;
using CYVIVEX.WinX.DataProvider.Classes.ContentFactory;
using CYVIVEX.WinX.DataService;

namespace CYVIVEX.Tests.WinXSync
{
    /// <summary>
    /// The web service holding a pump with two sub-pumps as a root object, and what the app hands the WinX client: the
    /// object factory knowing the pump's meta definition (as the data handler deserializes it) and the connection
    /// settings pointing at the service on this machine.
    /// </summary>
    sealed class Session : IDisposable
    {
        /// <summary>
        /// These UIDs are static, so they are drawn once per process and shared by every test and
        /// by the statically imported helpers.
        /// </summary>
        public static readonly Guid PumpClass = Guid.NewGuid(), NameId = Guid.NewGuid(), PumpId = Guid.NewGuid(), ImpellerId = Guid.NewGuid(), SealId = Guid.NewGuid();

        public readonly ServiceSide Server = new ServiceSide();
        public readonly DataServiceObjectFactory Factory = new DataServiceObjectFactory();

        public Session()
        {
            var definitions = new BCMetaDefinitions
            {
                OK = true,
                Data = new Service.MetaDefinition[]
                {
                    new Service.DTO.V250.MetaDefinition(ServiceVersions.V240)
                    {
                        ID = PumpClass, DisplayString = "Pump",
                        MetaProperties = new Service.MetaProperty[] { new Service.DTO.V262.MetaProperty { ID = NameId, Name = "Name", PropertyType = (int)PropertyTypes.String } }
                    }
                }
            };
            // The factory gets the definition the way the client deserializes a service answer, so
            // the contents it builds carry the Name property under NameId.
            Factory.SetMetadefinitions(DataServiceSyncHandler.DeserializeMetaDefinitions(definitions));
            Add(PumpId, "P-1");
            Add(ImpellerId, "Impeller");
            Add(SealId, "Seal");
            Server.Roots.Add(PumpId);
            Server.Children[PumpId] = new List<Guid> { ImpellerId, SealId };
        }

        void Add(Guid id, string name)
        {
            // Each content carries its name both as a display string and as its Name value, with
            // version 1.
            Server.Contents[id] = new CyvivexContent
            {
                UID = id, MetaClassID = PumpClass, Version = 1, DisplayStrings = new[] { name },
                PropertyValues = new PropertyValue[] { new TypePropertyValue<string> { MetaPropertyID = NameId, Value = name } }
            };
        }

        public DataProviderSettings Settings() => new DataProviderSettings
        {
            Application = "MRO", Context = "PLANT", Satellite = "tablet-7", ConnectionTimeOut = 10,
            AuthProtocol = "http", AuthServer = "127.0.0.1", AuthPort = Server.Port, AuthService = ServiceSide.UsamService,
            ContentProtocol = "http", ContentServer = "127.0.0.1", ContentPort = Server.Port, ContentService = ServiceSide.ContentService
        };

        public static IProperty<string> Name(IContent content) => (IProperty<string>)content.PropertyValues().Single(p => p.MetaUID == NameId);

        /// <summary>
        /// Waits for the task or the delay, whichever ends first. If the delay wins, it throws
        /// TimeoutException; otherwise it awaits the task again to return its result or rethrow its
        /// exception. The default of 20 seconds is a delay of 20000 ms.
        /// </summary>
        public static async Task<T> Within<T>(Task<T> task, int seconds = 20)
        {
            if (await Task.WhenAny(task, Task.Delay(seconds * 1000)) != task)
                throw new TimeoutException();
            return await task;
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
