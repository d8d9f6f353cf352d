/*
 * Exercises the authentication and content sync handlers end to end against a WebServiceHost
 * reached over loopback on the host's port. Each test builds a fresh host with Service(), logs in
 * through the handler from Usam, and hands the resulting token to a content handler from Content,
 * so a login must come before any content call. The host records login headers in Logins and
 * content in Received, which lets tests check what the handlers actually sent. Its Expire, Failure
 * and RefuseCreate switches drive the error paths, and the nested Factory resolves meta
 * definitions from a list the test fills from the handler's own GetMetaDefinitions result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Abstract.Content;
using CYVIVEX.DataService;
using CYVIVEX.Kernel;
using CYVIVEX.Library;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Enum;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V260;
using Xunit;

namespace CYVIVEX.Tests.DataService
{
    public class SyncHandlerTests
    {
        /// <summary>
        /// App and Ctx are sent as the appName and contextName login headers and also configure the
        /// content handler, so both sides name the same application and context.
        /// </summary>
        const string App = "MRO", Ctx = "PLANT";
        /// <summary>
        /// Generated once per test run and shared by the host's definition and the tests' lookups,
        /// so a property found by one of these UIDs is the one the host described.
        /// </summary>
        static readonly Guid PumpId = Guid.NewGuid(), NameId = Guid.NewGuid(), LevelId = Guid.NewGuid(), PositionId = Guid.NewGuid();
        /// <summary>
        /// Each of these fields reappears as a login header, in the order the first test checks
        /// them.
        /// </summary>
        static readonly ClientInfo Device = new ClientInfo { DeviceID = "tablet-7", OsType = "android", OsVersionCode = "30", Manufacturer = "ACME", Model = "T7" };

        /// <summary>The app's factory: it knows the meta definitions the data handler loaded.</summary>
        class Factory : ObjectFactory
        {
            /// <summary>
            /// Starts empty; content tests replace it with the definitions the handler downloaded.
            /// </summary>
            public IList<IMetaDefinition> Definitions = new List<IMetaDefinition>();
            /// <summary>
            /// An unknown UID gives null, since FirstOrDefault falls back to the default.
            /// </summary>
            public override IMetaDefinition GetExistingMetaDefinitionInstance(Guid uid) => Definitions.FirstOrDefault(d => d.UID == uid);
        }

        /// <summary>
        /// A fresh host per call holds one definition, Pump, with three properties: a string Name,
        /// an Int Level with IndexCount 2 (index positions 0 and 1), and a GeoData Position.
        /// </summary>
        static WebServiceHost Service() => new WebServiceHost
        {
            MetaDefinitions = new Service.MetaDefinition[]
            {
                new Service.DTO.V250.MetaDefinition(ServiceVersions.V240)
                {
                    ID = PumpId, DisplayString = "Pump", MetaProperties = new Service.MetaProperty[]
                    {
                        new Service.DTO.V262.MetaProperty { ID = NameId, Name = "Name", PropertyType = (int)PropertyTypes.String },
                        new Service.DTO.V262.MetaProperty { ID = LevelId, Name = "Level", PropertyType = (int)PropertyTypes.Int, IndexCount = 2 },
                        new Service.DTO.V262.MetaProperty { ID = PositionId, Name = "Position", PropertyType = (int)PropertyTypes.GeoData },
                    }
                }
            }
        };

        static AuthenticationServiceSyncHandler Usam(WebServiceHost service)
        {
            var handler = new AuthenticationServiceSyncHandler();
            handler.Initialize(new AuthenticationServiceSettings
            {
                AuthProtocol = "http", AuthServerName = "127.0.0.1", AuthPortNumber = service.Port,
                CYVIVEXAuthContentService = WebServiceHost.UsamService, AuthServiceConfig = ServiceConfig.SOAP11
            });
            return handler;
        }

        static DataServiceSyncHandler Content(WebServiceHost service, Factory factory, string token)
        {
            var handler = new DataServiceSyncHandler();
            // The one-second ConnectionTimeOut keeps the slow failure case short and lets it
            // surface as a timeout.
            handler.Initialize(new DataServiceSettings
            {
                Application = App, Context = Ctx, DataFactory = factory, ContentProtocol = "http", ContentServer = "127.0.0.1",
                ContentPort = service.Port, ContentService = WebServiceHost.ContentService, ContentServiceConfig = ServiceConfig.NonSecure,
                ConnectionTimeOut = 1
            });
            // The content handler never logs in itself; it only carries this token, so a renewed
            // token has to be handed to it again.
            handler.SetToken(token);
            return handler;
        }

        static CredentialInformation Credential(string user, string password) => new CredentialInformation { UserName = user, Password = password };

        [Fact]
        public void LoginGivesATokenAndRenewalReplacesItOnceExpired()
        {
            using (var service = Service())
            {
                var usam = Usam(service);
                // The false flag makes this a single-user login; the team login passes true with
                // several credentials.
                var login = usam.Authenticate(Device, new[] { Credential("anna", WebServiceHost.Password) }, false, App, Ctx);
                Assert.Equal(LoginResultType.Success, login.Type);
                Assert.Equal("T1", usam.Token);
                var content = Content(service, new Factory(), usam.Token);
                Assert.Equal("Pump", content.GetMetaDefinitions().Single().DisplayString);

                // Once the host expires T1, the content call throws TokenExpiredException rather
                // than renewing on its own.
                service.Expire("T1");
                Assert.Throws<TokenExpiredException>(() => content.GetMetaDefinitions());

                // Renewal sends the expired token as oldToken, and the returned T2 replaces it in
                // the handler.
                var renewal = usam.RenewToken();
                Assert.Equal(LoginResultType.Success, renewal.Type);
                Assert.Equal("T2", usam.Token);
                content.SetToken(usam.Token);
                Assert.Single(content.GetMetaDefinitions());

                // The first login carries the credentials and the device, without an old token; the renewal sends the expired one.
                var first = service.Logins[0];
                // Headers are read by name; oldToken is null because no earlier token existed.
                Assert.Equal(new[] { "anna", WebServiceHost.Password, "tablet-7", "android", "30", "ACME", "T7", App, Ctx, null },
                    new[] { "loginName", "password", "deviceName", "os", "versioncode", "manufacturer", "model", "appName", "contextName", "oldToken" }.Select(h => first[h]));
                Assert.Equal("T1", service.Logins[1]["oldToken"]);
            }
        }

        [Fact]
        public void ARefusedTeamLoginFailsAndKeepsTheToken()
        {
            using (var service = Service())
            {
                var usam = Usam(service);
                usam.Authenticate(Device, new[] { Credential("anna", WebServiceHost.Password) }, false, App, Ctx);

                // A team login where ben's password is wrong fails with error code 3, leaves T1 in
                // place, and sends the members in a team header instead of loginName.
                var team = usam.Authenticate(Device, new[] { Credential("anna", WebServiceHost.Password), Credential("ben", "wrong") }, true, App, Ctx);

                Assert.Equal(LoginResultType.Fail, team.Type);
                Assert.Equal(3, team.AuthenticationResult.ErrorCode);
                Assert.Equal("T1", usam.Token);
                var headers = service.Logins[1];
                Assert.Null(headers["loginName"]);
                Assert.Contains(">ben<", headers["team"]);
                Assert.Equal("T1", headers["oldToken"]);
            }
        }

        [Fact]
        public void ContentTravelsToTheServiceAndBackAndUpdatesSendOnlyChanges()
        {
            using (var service = Service())
            {
                var usam = Usam(service);
                usam.Authenticate(Device, new[] { Credential("anna", WebServiceHost.Password) }, false, App, Ctx);
                var factory = new Factory();
                var handler = Content(service, factory, usam.Token);
                factory.Definitions = handler.GetMetaDefinitions();
                var pump = factory.Definitions.Single();
                // The content starts at version 1, so the version 2 read back shows the host's
                // answer rather than the local object.
                var created = factory.CreateContentInstance(Guid.NewGuid(), 1, pump);
                var name = factory.CreatePropertyInstance<string>(pump.MetaProperties.Single(p => p.UID == NameId));
                var level = factory.CreatePropertyInstance<int?>(pump.MetaProperties.Single(p => p.UID == LevelId));
                var position = factory.CreatePropertyInstance<GeoData>(pump.MetaProperties.Single(p => p.UID == PositionId));
                name.Value = "P-101";
                level.Value = 3;
                // Sets index 1 to 7 and leaves index 0 unset, so the read-back indexes are null
                // and 7 while the plain Value stays 3.
                level.IndexValue(7, 1);
                position.Value = new GeoData { Lat = 47.07, Lon = 15.43, Alt = 353 };
                created.AddPropertyValue(name);
                created.AddPropertyValue(level);
                created.AddPropertyValue(position);

                var response = handler.CreateSingleContent(Guid.NewGuid(), created);

                Assert.Equal(DataServiceError.NoError, response.ServiceError);
                var back = response.Content;
                Assert.Equal(created.UID, back.UID);
                Assert.Equal(2, back.Version);
                // A create sends all three property values.
                Assert.Equal(3, service.Received.Single().PropertyValues.Length);
                var values = back.PropertyValues().ToDictionary(p => p.MetaUID);
                Assert.Equal("P-101", ((IProperty<string>)values[NameId]).Value);
                Assert.Equal(3, ((IProperty<int?>)values[LevelId]).Value);
                Assert.Equal(new int?[] { null, 7 }, new[] { 0, 1 }.Select(((IProperty<int?>)values[LevelId]).IndexValue));
                var geo = ((IProperty<GeoData>)values[PositionId]).Value;
                Assert.Equal(new[] { 47.07, 15.43, 353 }, new[] { geo.Lat, geo.Lon, geo.Alt });

                ((IProperty<int?>)values[LevelId]).Value = 4;
                var updated = handler.UpdateContentList(new[] { back }).Single();

                var sent = service.Received.Last().PropertyValues.Single();
                Assert.Equal(LevelId, sent.MetaPropertyID);
                Assert.Equal(4, ((IProperty<int?>)updated.Content.PropertyValues().Single(p => p.MetaUID == LevelId)).Value);
            }
        }

        [Theory]
        [InlineData("fault", typeof(WebServiceUnavailableException))]
        [InlineData("slow", typeof(WebServiceTimeoutException))]
        public void FailingServiceCallsAreReportedByKind(string failure, Type expected)
        {
            using (var service = Service())
            {
                var usam = Usam(service);
                usam.Authenticate(Device, new[] { Credential("anna", WebServiceHost.Password) }, false, App, Ctx);
                var handler = Content(service, new Factory(), usam.Token);
                // Set after login and handler setup so those still succeed; only the next call
                // meets the chosen failure.
                service.Failure = failure;

                Assert.IsType(expected, Record.Exception(() => handler.GetMetaDefinitions()));
            }
        }

        [Fact]
        public void ACreateTheServiceRefusesComesBackAsServiceError()
        {
            using (var service = Service())
            {
                var usam = Usam(service);
                usam.Authenticate(Device, new[] { Credential("anna", WebServiceHost.Password) }, false, App, Ctx);
                var factory = new Factory();
                var handler = Content(service, factory, usam.Token);
                factory.Definitions = handler.GetMetaDefinitions();
                // With RefuseCreate set, the response reports ServiceError but still carries a
                // content object.
                service.RefuseCreate = true;

                var response = handler.CreateSingleContent(Guid.NewGuid(), factory.CreateContentInstance(Guid.NewGuid(), 1, factory.Definitions.Single()));

                Assert.Equal(DataServiceError.ServiceError, response.ServiceError);
                Assert.NotNull(response.Content);
            }
        }
    }
}
