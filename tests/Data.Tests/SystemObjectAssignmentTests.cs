using System;
using System.Linq;
using CYVIVEX.Data;
using CYVIVEX.Data.SystemDefinitions;
using CYVIVEX.Kernel;
using Moq;
using Xunit;

namespace CYVIVEX.Tests.Data
{
    // A start that adapts nothing: the system objects are found only through the system object
    // assignments the definitions register.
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
    }
}
