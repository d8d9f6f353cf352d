/*
 * Runs parts of the service environment against a mocked data factory. Saved records go into an
 * in-memory list, and content queries return the listed records of the queried class. Helpers
 * define meta classes with their own properties plus six bookkeeping ones, register them as system
 * objects, and make the mock create and resolve them. Tests that go through the services first
 * call Join, which publishes the environment in the static field the services read. The shared
 * service hosting is used by the sign-in test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Data;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.ACM;
using CYVIVEX.Kernel.Classes.DataObjects.Kernel;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V243;
using CYVIVEX.Service.DTO.V250;
using CYVIVEX.Service.Host;
using Moq;
using MetaProperty = CYVIVEX.Kernel.MetaProperty;
using Xunit;

namespace CYVIVEX.Tests.WebService
{
    // The service's environment over a data factory with no database behind it (built as the kernel tests build
    // theirs): saved records are kept in a list and a query answers the stored records of its class.
    public class ServiceEnvironmentTests : IClassFixture<Hosting>, IDisposable
    {
        readonly Hosting hosting;
        /// <summary>
        /// DefaultValue.Mock makes members without a setup return mocks where the type allows,
        /// instead of null.
        /// </summary>
        readonly Mock<IUBIKDataFactory> factory = new Mock<IUBIKDataFactory>() { DefaultValue = DefaultValue.Mock };
        readonly CYVIVEXServiceEnvironment environment;
        /// <summary>
        /// This in-memory store is shared by the UpdateRecords and ExecuteContentQuery setups, and
        /// tests also add records to it directly.
        /// </summary>
        readonly List<BaseClass> stored = new List<BaseClass>();
        /// <summary>
        /// Created on the first call of Relation and reused by later calls.
        /// </summary>
        MetaClass relations;
        /// <summary>
        /// A unique folder per test instance, returned as the factory's file path and removed in
        /// Dispose.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "cyvivex-tests", Guid.NewGuid().ToString());

        public ServiceEnvironmentTests(Hosting hosting)
        {
            this.hosting = hosting;
            environment = new CYVIVEXServiceEnvironment(factory.Object, 0, 300, SessionManagementType.LocalSessions, null);
            // Each name must be a SystemStrings member, or Enum.Parse throws. The registered
            // string equals the name, matching the property names used in the definitions below.
            foreach (string name in new[] { "CTS", "UTS", "VERSION", "DELSTATUS", "CREATESESSION", "UPDATESESSION", "FILTERMETACLASS", "LOGINNAME", "PASSWORD",
                "VERSIONMAJOR", "VERSIONMINOR", "VERSIONREVISION", "COMMENT", "RELEASED", "KERNEL_VERSION", "LOGINTS", "LOGOUTTS",
                "NAME", "TARGETTYPELEFT", "RELATIONDATAMETACLASS", "RELLEFTUID", "RELRIGHTUID", "KEY", "TYPE", "VALUE_STRING" })
                environment.AddSystemString((SystemStrings)Enum.Parse(typeof(SystemStrings), name), name);
            // Saving stores the records' data objects that are not yet stored. Except compares as
            // a set, so an object saved twice, even within one batch, appears once, and the result
            // is always true.
            factory.Setup(f => f.UpdateRecords(It.IsAny<IUpdateRecordItem[]>(), out It.Ref<CYVIVEXClassList<BaseClass>>.IsAny)).Returns((IUpdateRecordItem[] records, CYVIVEXClassList<BaseClass> conflicts) =>
            {
                stored.AddRange(records.Select(r => r.DataObject).Except(stored));
                return true;
            });
            factory.Setup(f => f.ExecuteContentQuery(It.IsAny<Query>())).Returns((Query query) =>
            {
                var list = new CYVIVEXClassList<BaseClass>();
                // Only the class filter is applied; other query criteria are ignored by this
                // setup.
                list.AddRange(stored.Where(r => r.MetaClass == query.FilterClass));
                return list;
            });
            // Moq uses the latest matching setup, so the per-class MetaClass setups made by
            // DefineClass take precedence over this null default.
            factory.Setup(f => f.SystemObject(It.IsAny<Guid>())).Returns((BaseClass)null);
            factory.Setup(f => f.MetaClass(It.IsAny<Guid>())).Returns((MetaClass)null);
            factory.Setup(f => f.FilePath).Returns(root);
            factory.Setup(f => f.DataProvider.DatabaseName).Returns("CYVIVEX");
            Define(SystemObjects.QUERY, () => new Query(), ("FILTERMETACLASS", PropertyTypes.Reference));
        }

        public void Dispose()
        {
            // xUnit creates a new instance for each test and disposes it afterwards, so this runs
            // after every test.
            CYVIVEXManagementService.ResetEnvironment();
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        // The environment, started, as the one the services of the process share.
        void Join()
        {
            // Initialisation completes before the environment is published in the static field the
            // service classes read.
            environment.BeginInit();
            environment.EndInit(true);
            CYVIVEXManagementService.m_environment = environment;
        }

        MetaClass Define(SystemObjects systemObject, Func<BaseClass> create, params (string Name, PropertyTypes Type)[] properties)
        {
            // The system object's enum name doubles as the class name.
            MetaClass metaClass = DefineClass(systemObject.ToString(), create, properties);
            environment.AddSystemObject(systemObject, metaClass);
            return metaClass;
        }

        MetaClass DefineClass(string name, Func<BaseClass> create, params (string Name, PropertyTypes Type)[] properties)
        {
            var metaClass = new SystemDesignMetaClass();
            metaClass.InitUidAndEnvironment(Guid.NewGuid(), environment);
            metaClass.InitStrings(name, "Test", name);
            // Every class also gets timestamps, a version, a deletion status and session
            // references, all matching system strings registered in the constructor.
            var bookkeeping = new (string Name, PropertyTypes Type)[] { ("CTS", PropertyTypes.DateTime), ("UTS", PropertyTypes.DateTime), ("VERSION", PropertyTypes.Int), ("DELSTATUS", PropertyTypes.Int),
                ("CREATESESSION", PropertyTypes.Reference), ("UPDATESESSION", PropertyTypes.Reference) };
            var metaProperties = new CYVIVEXClassList<MetaProperty>();
            metaProperties.AddRange(properties.Concat(bookkeeping).Select(p => (MetaProperty)new SystemDesignMetaProperty(environment, Guid.NewGuid(), p.Name, "Test", p.Type, false)));
            metaClass.DefineMetaProperties(metaProperties);
            // Returning the delegate makes each CreateInstance call for this class produce a new
            // object rather than a shared one.
            factory.Setup(f => f.CreateInstance(metaClass, It.IsAny<Guid?>())).Returns(create);
            factory.Setup(f => f.MetaClass(metaClass.UID)).Returns(metaClass);
            return metaClass;
        }

        // A system relation of the owner's class, with its relation data class, as the data layer defines them.
        Relationship Relation(SystemObjects key, MetaClass owner)
        {
            // The relation class is defined once; later relations reuse it.
            relations = relations ?? Define(SystemObjects.RELATION, () => new Relationship(), ("TARGETTYPELEFT", PropertyTypes.Reference), ("RELATIONDATAMETACLASS", PropertyTypes.Reference));
            var relation = (Relationship)relations.CreateNewInstance();
            relation.SetLinkedObject(SystemStrings.TARGETTYPELEFT, owner);
            // Each relation gets its own relation data class, named after the key, with left and
            // right reference properties.
            relation.SetLinkedObject(SystemStrings.RELATIONDATAMETACLASS, DefineClass(key.ToString(), () => new RelationData(),
                ("RELLEFTUID", PropertyTypes.Reference), ("RELRIGHTUID", PropertyTypes.Reference)));
            environment.AddSystemObject(key, relation);
            // This replaces any earlier setup for the same owner, so the owner reports only this
            // relation.
            factory.Setup(f => f.RelationsByMetaClass(owner)).Returns(new CYVIVEXClassList<Relationship> { relation });
            return relation;
        }

        void Anna()
        {
            var login = (Login)Define(SystemObjects.UBIKLOGIN, () => new Login(), ("LOGINNAME", PropertyTypes.String), ("PASSWORD", PropertyTypes.ENCRYPTED_STRING)).CreateTemporaryInstance();
            login.LOGINNAME = "anna";
            login.Password = "s3cret";
            // Stored directly, so queries of the login class find it without a save.
            stored.Add(login);
            Define(SystemObjects.CYVIVEX_MOBILE_SESSION, () => new CYVIVEXMobileSession());
        }

        class Content : CYVIVEXContent_V480
        {
            /// <summary>
            /// Exposes the protected diagnosis to the test.
            /// </summary>
            public CustomizingDiagnosisResult Customizing() => CustomizingDiagnosis();
        }

        [Fact]
        public void Customizing_diagnosis_reads_the_customizing_manager_of_a_database_deployment()
        {
            var release = (CustomizingClass)Define(SystemObjects.CUSTOMIZINGVERSION, () => new CustomizingClass(), ("VERSIONMAJOR", PropertyTypes.Int), ("VERSIONMINOR", PropertyTypes.Int),
                ("VERSIONREVISION", PropertyTypes.Int), ("COMMENT", PropertyTypes.String), ("RELEASED", PropertyTypes.Bool), ("KERNEL_VERSION", PropertyTypes.Int)).CreateTemporaryInstance();
            // KERNEL_VERSION is taken from the environment itself, so the release matches the
            // running kernel.
            foreach (var (name, value) in new (string, object)[] { ("VERSIONMAJOR", 1), ("VERSIONMINOR", 2), ("VERSIONREVISION", 3), ("COMMENT", "Hotfix"), ("RELEASED", true), ("KERNEL_VERSION", (int)environment.KERNEL_VERSION) })
                release.TrySetValue(name, value);
            stored.Add(release);
            // The Database deployment setting leads InitCustomizing to the database customizing
            // manager asserted below.
            environment.AddSystemSetting(SystemSettings.BinariesDeployment, ((int)BinariesDeploymentTypes.Database).ToString());
            environment.InitCustomizing(false, "");

            CustomizingDiagnosisResult result = new Content { Environment = environment }.Customizing();

            Assert.IsType<DatabaseCustomizingManager>(environment.CustomizingManager);
            // The version reads major.minor.revision followed by the comment in parentheses, so 1,
            // 2, 3 and Hotfix give "1.2.3 (Hotfix)".
            Assert.Equal("1.2.3 (Hotfix)", result.LoadedVersion);
            Assert.Equal("1.2.3 (Hotfix)", result.ExpectedVersion);
        }

        [Fact]
        public void Password_login_checks_the_password_stored_encrypted_with_the_configured_key()
        {
            Anna();
            var sessions = new CYVIVEXSessionManager(environment, false, true);

            // The two calls differ only in the password. The wrong one is refused as a password
            // failure, and the stored one is accepted but not licensed.
            CreateSessionInformation refused = sessions.CreateToken("tablet-7", "anna", null, "wrong", "MRO", "PLANT", null, false);
            CreateSessionInformation granted = sessions.CreateToken("tablet-7", "anna", null, "s3cret", "MRO", "PLANT", null, false);

            Assert.False(refused.OK);
            Assert.True(refused.PasswordProtectionFailed);
            Assert.True(granted.OK);
            Assert.False(granted.Licensed);
        }

        [Fact]
        public void Diagnose_login_passes_the_restrictive_device_and_login_checks()
        {
            Define(SystemObjects.CYVIVEX_MOBILE_SESSION, () => new CYVIVEXMobileSession());
            var sessions = new CYVIVEXSessionManager(environment, true, true);

            // Device and login are not stored; the two calls differ only in the last argument, and
            // only the call with it set succeeds.
            Assert.False(sessions.CreateToken("test_satellite", "test_login", null, "pw", "MRO", "PLANT", null, false).OK);
            Assert.True(sessions.CreateToken("test_satellite", "test_login", null, "pw", "MRO", "PLANT", null, true).OK);
        }

        // Each day's figures are the session analyser's: the sessions licensed on that day (one licensed over midnight counts on
        // both), their logins, the most open at once and the average time to the licence expiry.
        [Fact]
        public void Session_details_give_the_analysers_figures_of_each_day()
        {
            var mobile = Define(SystemObjects.CYVIVEX_MOBILE_SESSION, () => new CYVIVEXMobileSession(), ("LOGINTS", PropertyTypes.DateTime),
                ("LICENSE_EXPIRE_TS", PropertyTypes.DateTime), ("LOGINNAME", PropertyTypes.String));
            var day = new DateTime(2026, 3, 2);
            foreach (var (login, from, to) in new[] { ("anna", 8, 10), ("ben", 9, 11), ("ben", 22, 26), ("anna", 36, 37) })
            {
                var session = mobile.CreateTemporaryInstance();
                session.TrySetValue("LOGINTS", day.AddHours(from));
                session.TrySetValue("LICENSE_EXPIRE_TS", day.AddHours(to));
                session.TrySetValue("LOGINNAME", login);
                stored.Add(session);
            }
            // The database answers the sessions that meet the query's time criteria.
            factory.Setup(f => f.ExecuteContentQuery(It.Is<Query>(q => q.FilterClass == mobile))).Returns((Query query) =>
            {
                // Reads the query's criteria through a non-public method by reflection, using its
                // name as it stands.
                var criteria = ((IEnumerable)typeof(Query).GetMethod("PropertySearchDescritors", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(query, null)).Cast<IQueryPropertyDescriptor>().ToList();
                var list = new CYVIVEXClassList<BaseClass>();
                // A record matches when it has every criterion's property. Its value must lie
                // strictly below the criterion's value for LowerThan, and strictly above it for
                // any other operator.
                list.AddRange(stored.Where(r => r.MetaClass == mobile && criteria.All(c => r.TryGetValue(c.Name, out object value)
                    && Math.Sign(Comparer.Default.Compare(value, c.Value)) == (c.SearchOperator == QuerySearchItemOperator.LowerThan ? -1 : 1))));
                return list;
            });

            var figures = new CYVIVEXSessionManager(environment, false).SessionDetails(day, day.AddDays(1))
                .Select(d => (d.Day, d.Logins, d.Sessions, d.Concurrent, d.AverageSessionDuration));

            // Hours count from the first midnight. Day one has 8–10, 9–11 and 22–26: three
            // sessions, two logins, two overlapping, and an average of (2+2+4)/3 hours = 160
            // minutes. Day two has 22–26 and 36–37: two sessions, two logins, none overlapping,
            // and an average of (4+1)/2 hours = 150 minutes.
            Assert.Equal(new[] { (day, 2, 3, 2, 160.0), (day.AddDays(1), 2, 2, 1, 150.0) }, figures);
        }

        // An application whose context has a preset (on the relation data of the application and the context) with one
        // setting, as the administration relates them.
        [Fact]
        public void Preset_service_answers_the_preset_of_the_application_with_the_services_restrictions()
        {
            // Later definitions still reach the published environment because it is the same
            // object.
            Join();
            MetaClass applications = Define(SystemObjects.APPLICATION, () => new ApplicationContext());
            Relationship applicationContexts = Relation(SystemObjects.RELATION_APPLICATION_CONTEXTS, applications);
            var application = (ApplicationContext)applications.CreateNewInstance();
            var context = (Context)Define(SystemObjects.CONTEXT, () => new Context()).CreateNewInstance();
            application.AddRelation(applicationContexts, context);
            factory.Setup(f => f.GetContentObjects(applications, "MRO")).Returns(new CYVIVEXClassList<ContentClass> { application });
            factory.Setup(f => f.GetBaseObjects(applications)).Returns(new CYVIVEXClassList<BaseClass> { application });
            var preset = (Preset)Define(SystemObjects.PRESET, () => new Preset(), ("NAME", PropertyTypes.String), ("APPLICATION_CONTEXT", PropertyTypes.Reference)).CreateNewInstance();
            preset.Name = "Field";
            // The preset points at the relation data object joining application and context, not
            // at the application itself.
            preset.SetLinkedObject("APPLICATION_CONTEXT", application.GetRelationDataObject(applicationContexts, context));
            var setting = (PresetSetting)Define(SystemObjects.PRESET_SETTINGS, () => new PresetSetting(), ("REF_PRESET", PropertyTypes.Reference), ("KEY", PropertyTypes.Int),
                ("TYPE", PropertyTypes.Int), ("VALUE_STRING", PropertyTypes.String)).CreateNewInstance();
            setting.SetLinkedObject("REF_PRESET", preset);
            setting.Key = PresetKeys.ServerName;
            // The setting's type is stored as the string property type, and the asserts below read
            // it back as a SettingValue<string>.
            setting.TrySetValue("TYPE", (int)PropertyTypes.String);
            setting.Value = "cyvivex-server";
            stored.AddRange(new BaseClass[] { preset, setting });
            // These two settings are echoed in the envelope asserted below.
            environment.PresetRestrictAccounts = false;
            environment.PresetSettingRestrictionLevel = (int)PresetRestrictionLevel.Restricted;
            var presets = new CYVIVEXPreset_V250();

            // Version "0" asks for the full presets.
            BCClientConfigurationEnvelope envelope = presets.GetPresets("MRO", "tablet-7", "0");

            Assert.False(envelope.RestrictAccounts);
            Assert.Equal((int)PresetRestrictionLevel.Restricted, envelope.SettingRestrictionLevel);
            Assert.Equal("Field", envelope.SettingConfiguration.Name);
            var serverName = (SettingValue<string>)Assert.Single(envelope.SettingConfiguration.Settings);
            Assert.Equal(("ServerName", "cyvivex-server"), (serverName.Name, serverName.Value));
            // A client that knows the current version gets no presets; an unknown application gets no envelope.
            Assert.Null(presets.GetPresets("MRO", "tablet-7", presets.GetVersion().ToString()).SettingConfiguration);
            Assert.NotNull(presets.GetPresets("MRO", "tablet-7", "1").SettingConfiguration);
            Assert.Null(presets.GetPresets("CRM", "tablet-7", "0"));
            // Changing the preset's setting changes the version, so a client with the old version gets the changed setting.
            string version = presets.GetVersion().ToString();
            setting.Value = "cyvivex-backup";
            // The version follows the setting's value, so editing the value yields a new version.
            Assert.NotEqual(version, presets.GetVersion().ToString());
            serverName = (SettingValue<string>)Assert.Single(presets.GetPresets("MRO", "tablet-7", version).SettingConfiguration.Settings);
            Assert.Equal("cyvivex-backup", serverName.Value);
        }

        // Header sign-ins at the start's USAM service from two addresses of this machine; the shared environment's session
        // manager checks the passwords (restricted to known logins).
        [Fact]
        public void Sign_in_is_refused_to_a_client_address_past_five_failures_and_not_to_another()
        {
            Anna();
            environment.UserRestrictive = true;
            Join();
            var usam = new USAM();
            // Each sign-in is a raw SOAP 1.1 call sent from the given loopback address, with
            // device, login and password passed as HTTP headers.
            string SignIn(string client, string password) => hosting.Soap11From(IPAddress.Parse(client), ServiceHosting.UsamService,
                "http://tempuri.org/IUSAM_V223/Authenticate_V223", "deviceName: tablet-7", "loginName: anna", "password: " + password);
            // Takes the first error code in the answer's XML, allowing a minus sign.
            int ErrorCode(string answer) => int.Parse(Regex.Match(answer, @"ErrorCode>(-?\d+)<").Groups[1].Value);
            try
            {
                Assert.Equal((int)ServiceDataErrorCode.Authentication_ERROR_PasswordProtectionFailed, ErrorCode(SignIn("127.0.0.2", "wrong")));
                // Failures are counted per client address.
                Assert.Equal(1, SecurityMeasures.Instance["127.0.0.2"].FailedAttempts);
                // The next five failures, as the sign-ins would report them (each after a delay of 2, 4, ... 32 seconds).
                for (int failure = 0; failure < 5; failure++)
                    SecurityMeasures.Instance.HandleFailedAuthenticationAttempt("127.0.0.2");

                // With six failures recorded for this address, even the right password is refused
                // as ServiceUnavailable and no token is returned.
                string refused = SignIn("127.0.0.2", "s3cret");
                // An address with no failures signs in with the same credentials and gets a
                // 36-character GUID token.
                string granted = SignIn("127.0.0.1", "s3cret");

                Assert.Equal((int)CYVIVEX.Service.DTO.V223.AuthenticationErrorCode.ServiceUnavailable, ErrorCode(refused));
                Assert.DoesNotMatch("Token>[0-9a-f-]{36}<", refused);
                Assert.Equal((int)ServiceDataErrorCode.Authentication_OK, ErrorCode(granted));
                Assert.Matches("Token>[0-9a-f-]{36}<", granted);
            }
            finally
            {
                // Runs even when an assertion fails.
                usam.ResetSessionManager();
            }
        }
    }
}
