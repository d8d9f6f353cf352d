using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CYVIVEX.Content.ACM;
using CYVIVEX.Data;
using CYVIVEX.Data.SystemDefinitions;
using CYVIVEX.Kernel;
using Moq;
using Xunit;

namespace CYVIVEX.Tests.Data
{
    // A start that adapts nothing: the system relations are stored records, found only through the
    // system object assignments the definitions register.
    public class SystemObjectAssignmentTests
    {
        readonly Mock<IUBIKDataFactory> factory = new Mock<IUBIKDataFactory>() { DefaultValue = DefaultValue.Mock };
        readonly CYVIVEXEnvironment environment;
        readonly CYVIVEXClassList<MetaClass> classes;

        public SystemObjectAssignmentTests()
        {
            environment = new CYVIVEXEnvironment(factory.Object, 0);
            var definitions = new SystemDefinitions_V480a();
            definitions.DefineDefaultSystemStrings(environment);
            classes = definitions.DefineSystemMetaClasses(environment);
            var lists = definitions.DefineSystemSelectiveLists(environment);
            foreach (BaseClass systemObject in classes.Cast<BaseClass>().Union(definitions.DefineSystemMetaProperties(environment)).Union(lists))
                environment.AddSystemObject(systemObject);
            factory.Setup(f => f.GetBaseObject(It.IsAny<MetaClass>(), It.IsAny<Guid>())).Returns((BaseClass)null);
        }

        // The keys the kernel reads give the classes of those names, and their parents are registered.
        [Fact]
        public void TheKernelsKeysFindTheClassesTheDefinitionsRegister()
        {
            var names = new[] { SystemObjects.METAPROPERTY, SystemObjects.POOL_METAPROPERTY, SystemObjects.CONTEXT, SystemObjects.SYSROOT,
                SystemObjects.SYSTEMOBJECT, SystemObjects.CUSTOMIZINGVERSION, SystemObjects.USER_PRESET_SETTING, SystemObjects.ICON }
                .Select(key => environment.GetSystemMetaClass(key)?.Name);

            Assert.Equal(new[] { "METAPROPERTY", "POOLMETAPROPERTY", "CONTEXT", "SYSROOT", "SYSTEMOBJECT", "CUSTOMIZING", "USERPRESET_SETTING", "ICON" }, names);
            Assert.Equal("NAMEDBASECLASS", environment.GetSystemMetaClass(SystemObjects.CONTEXT).Inheritance?.Name);
            Assert.Equal("MOBILESESSION", classes.OfType<TeamSessionMetaClass>().Single().Inheritance?.Name);
        }

        // Every class the definitions create finds the parent it names; only the roots have none.
        // Dispatching objects are read as interface executions, so they derive from the execution class.
        [Fact]
        public void EveryClassTheDefinitionsCreateFindsItsParent()
        {
            Assert.Equal(new[] { "SYSROOT", "UBIKSESSION", "RELATIONDATA", "ATTRIBUTE", "BASECLASS", "DOCUMENT", "PROXYROOT", "NUMERIC_SEQUENCE", "EXCLUSIVE_ACCESS" },
                classes.Where(mc => mc.Inheritance == null).Select(mc => mc.Name));
            Assert.Equal("INTERFACE_ADMIN_ROOT", classes.OfType<DispatchingMetaClass>().Single().Inheritance.Name);
        }

        // The offline sync configuration's list key is the offline configuration state list the definitions register.
        [Fact]
        public void TheOfflineSyncConfigurationReadsTheRegisteredList()
        {
            Assert.True(environment.TryGetSystemObject(SystemObjects.OfflineConfigurationState, out var list));
            environment.SystemEnabled = true;
            factory.Setup(f => f.GetBaseObject(It.IsAny<MetaClass>(), list.UID)).Returns(list);
            var configuration = MainSystemMetaProperties.DefineSystemMetaProperties(environment).Single(p => p.UID == MainSystemMetaProperties.PROPERTY_UID_CONFIGURATION);
            Assert.Same(list, configuration.SelectiveList);
        }

        [Fact]
        public void AnApplicationFindsItsContextsThroughTheRegisteredSystemObjects()
        {
            var stored = new Dictionary<Guid, BaseClass>();
            factory.Setup(f => f.MetaClass(It.IsAny<Guid>())).Returns((Guid id) => classes.FirstOrDefault(mc => mc.UID == id));
            factory.Setup(f => f.GetBaseObject(It.IsAny<MetaClass>(), It.IsAny<Guid>())).Returns((MetaClass mc, Guid id) => stored.TryGetValue(id, out var o) ? o : null);
            factory.Setup(f => f.CreateInstance(It.IsAny<MetaClass>(), It.IsAny<Guid?>())).Returns((MetaClass mc, Guid? id) =>
            {
                var o = (BaseClass)Activator.CreateInstance(mc.GetRuntimeType());
                if (id != null) typeof(BaseClass).GetMethod("SetUID", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new object[] { id.Value });
                return o;
            });
            environment.BeginInit();
            environment.EndInit(true);

            // The application-context relation as the definitions store it.
            var relation = (Relationship)environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).CreateNewInstance(SystemDefinitions_V400.SYSREL_A2CT_GUID);
            relation.SetLinkedObject(SystemStrings.CTX_SOURCECLASS, environment.GetSystemMetaClass(SystemObjects.ApplicationMetaClass));
            relation.SetLinkedObject(SystemStrings.CTX_DESTINATIONCLASS, environment.GetSystemMetaClass(SystemObjects.ContextMetaClass));
            relation.SetLinkedObject(SystemStrings.CTX_RELATIONDATACLASS, classes.OfType<ApplicationContextRelationDataMetaClass>().Single());
            stored.Add(relation.UID, relation);
            factory.Setup(f => f.RelationsByMetaClass(It.IsAny<MetaClass>())).Returns(new CYVIVEXClassList<Relationship> { relation });

            var application = (ApplicationContext)environment.GetSystemMetaClass(SystemObjects.APPLICATION).CreateNewInstance();
            var context = (Context)environment.GetSystemMetaClass(SystemObjects.CONTEXT).CreateNewInstance();
            application.AddRelation(environment.GetSystemRelation(SystemObjects.RESOLVE), context);

            Assert.Same(context, Assert.Single(application.Contexts()));
            Assert.Same(context, application.Context(context.UID));
        }
    }
}
