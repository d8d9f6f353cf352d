using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CYVIVEX.Content;
using CYVIVEX.Data;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classes.DataObjects.Kernel;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V243;
using Moq;
using MetaProperty = CYVIVEX.Kernel.MetaProperty;
using Xunit;

namespace CYVIVEX.Tests.WebService
{
    // The service's environment over a data factory with no database behind it (built as the kernel tests build
    // theirs): saved records are kept in a list and a query answers the stored records of its class.
    public class ServiceEnvironmentTests : IDisposable
    {
        readonly Mock<IUBIKDataFactory> factory = new Mock<IUBIKDataFactory>() { DefaultValue = DefaultValue.Mock };
        readonly CYVIVEXServiceEnvironment environment;
        readonly List<BaseClass> stored = new List<BaseClass>();
        readonly string root = Path.Combine(Path.GetTempPath(), "cyvivex-tests", Guid.NewGuid().ToString());

        public ServiceEnvironmentTests()
        {
            environment = new CYVIVEXServiceEnvironment(factory.Object, 0, 300, SessionManagementType.LocalSessions, null);
            foreach (string name in new[] { "CTS", "UTS", "VERSION", "DELSTATUS", "CREATESESSION", "UPDATESESSION", "FILTERMETACLASS", "LOGINNAME", "PASSWORD",
                "VERSIONMAJOR", "VERSIONMINOR", "VERSIONREVISION", "COMMENT", "RELEASED", "KERNEL_VERSION", "LOGINTS", "LOGOUTTS" })
                environment.AddSystemString((SystemStrings)Enum.Parse(typeof(SystemStrings), name), name);
            factory.Setup(f => f.UpdateRecords(It.IsAny<IUpdateRecordItem[]>(), out It.Ref<CYVIVEXClassList<BaseClass>>.IsAny)).Returns((IUpdateRecordItem[] records, CYVIVEXClassList<BaseClass> conflicts) =>
            {
                stored.AddRange(records.Select(r => r.DataObject).Except(stored));
                return true;
            });
            factory.Setup(f => f.ExecuteContentQuery(It.IsAny<Query>())).Returns((Query query) =>
            {
                var list = new CYVIVEXClassList<BaseClass>();
                list.AddRange(stored.Where(r => r.MetaClass == query.FilterClass));
                return list;
            });
            factory.Setup(f => f.SystemObject(It.IsAny<Guid>())).Returns((BaseClass)null);
            factory.Setup(f => f.MetaClass(It.IsAny<Guid>())).Returns((MetaClass)null);
            factory.Setup(f => f.FilePath).Returns(root);
            factory.Setup(f => f.DataProvider.DatabaseName).Returns("CYVIVEX");
            Define(SystemObjects.QUERY, () => new Query(), ("FILTERMETACLASS", PropertyTypes.Reference));
        }

        public void Dispose()
        {
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        MetaClass Define(SystemObjects systemObject, Func<BaseClass> create, params (string Name, PropertyTypes Type)[] properties)
        {
            var metaClass = new SystemDesignMetaClass();
            metaClass.InitUidAndEnvironment(Guid.NewGuid(), environment);
            metaClass.InitStrings(systemObject.ToString(), "Test", systemObject.ToString());
            var bookkeeping = new (string Name, PropertyTypes Type)[] { ("CTS", PropertyTypes.DateTime), ("UTS", PropertyTypes.DateTime), ("VERSION", PropertyTypes.Int), ("DELSTATUS", PropertyTypes.Int),
                ("CREATESESSION", PropertyTypes.Reference), ("UPDATESESSION", PropertyTypes.Reference) };
            var metaProperties = new CYVIVEXClassList<MetaProperty>();
            metaProperties.AddRange(properties.Concat(bookkeeping).Select(p => (MetaProperty)new SystemDesignMetaProperty(environment, Guid.NewGuid(), p.Name, "Test", p.Type, false)));
            metaClass.DefineMetaProperties(metaProperties);
            factory.Setup(f => f.CreateInstance(metaClass, It.IsAny<Guid?>())).Returns(create);
            factory.Setup(f => f.MetaClass(metaClass.UID)).Returns(metaClass);
            environment.AddSystemObject(systemObject, metaClass);
            return metaClass;
        }

        class Content : CYVIVEXContent_V480
        {
            public CustomizingDiagnosisResult Customizing() => CustomizingDiagnosis();
        }

        [Fact]
        public void Customizing_diagnosis_reads_the_customizing_manager_of_a_database_deployment()
        {
            var release = (CustomizingClass)Define(SystemObjects.CUSTOMIZINGVERSION, () => new CustomizingClass(), ("VERSIONMAJOR", PropertyTypes.Int), ("VERSIONMINOR", PropertyTypes.Int),
                ("VERSIONREVISION", PropertyTypes.Int), ("COMMENT", PropertyTypes.String), ("RELEASED", PropertyTypes.Bool), ("KERNEL_VERSION", PropertyTypes.Int)).CreateTemporaryInstance();
            foreach (var (name, value) in new (string, object)[] { ("VERSIONMAJOR", 1), ("VERSIONMINOR", 2), ("VERSIONREVISION", 3), ("COMMENT", "Hotfix"), ("RELEASED", true), ("KERNEL_VERSION", (int)environment.KERNEL_VERSION) })
                release.TrySetValue(name, value);
            stored.Add(release);
            environment.AddSystemSetting(SystemSettings.BinariesDeployment, ((int)BinariesDeploymentTypes.Database).ToString());
            environment.InitCustomizing(false, "");

            CustomizingDiagnosisResult result = new Content { Environment = environment }.Customizing();

            Assert.IsType<DatabaseCustomizingManager>(environment.CustomizingManager);
            Assert.Equal("1.2.3 (Hotfix)", result.LoadedVersion);
            Assert.Equal("1.2.3 (Hotfix)", result.ExpectedVersion);
        }

        [Fact]
        public void Password_login_checks_the_password_stored_encrypted_with_the_configured_key()
        {
            var login = (Login)Define(SystemObjects.UBIKLOGIN, () => new Login(), ("LOGINNAME", PropertyTypes.String), ("PASSWORD", PropertyTypes.ENCRYPTED_STRING)).CreateTemporaryInstance();
            login.LOGINNAME = "anna";
            login.Password = "s3cret";
            stored.Add(login);
            Define(SystemObjects.CYVIVEX_MOBILE_SESSION, () => new CYVIVEXMobileSession());
            var sessions = new CYVIVEXSessionManager(environment, false, true);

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
                var criteria = ((IEnumerable)typeof(Query).GetMethod("PropertySearchDescritors", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(query, null)).Cast<IQueryPropertyDescriptor>().ToList();
                var list = new CYVIVEXClassList<BaseClass>();
                list.AddRange(stored.Where(r => r.MetaClass == mobile && criteria.All(c => r.TryGetValue(c.Name, out object value)
                    && Math.Sign(Comparer.Default.Compare(value, c.Value)) == (c.SearchOperator == QuerySearchItemOperator.LowerThan ? -1 : 1))));
                return list;
            });

            var figures = new CYVIVEXSessionManager(environment, false).SessionDetails(day, day.AddDays(1))
                .Select(d => (d.Day, d.Logins, d.Sessions, d.Concurrent, d.AverageSessionDuration));

            Assert.Equal(new[] { (day, 2, 3, 2, 160.0), (day.AddDays(1), 2, 2, 1, 150.0) }, figures);
        }
    }
}
