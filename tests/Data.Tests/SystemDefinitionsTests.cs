using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CYVIVEX.Data;
using CYVIVEX.Data.SystemDefinitions;
using CYVIVEX.Interface;
using CYVIVEX.Kernel;
using Moq;
using Xunit;

namespace CYVIVEX.Tests.Data
{
    // The system model the data layer sets up: the definitions of every version (V400 to V480a)
    // as the provider runs them, checked on an environment without a database.
    public class SystemDefinitionsTests
    {
        readonly CYVIVEXEnvironment environment;
        readonly SystemDefinitions_V480a definitions = new SystemDefinitions_V480a();
        readonly CYVIVEXClassList<MetaProperty> properties;
        readonly CYVIVEXClassList<MetaClass> classes;

        public SystemDefinitionsTests()
        {
            var factory = new Mock<IUBIKDataFactory>() { DefaultValue = DefaultValue.Mock };
            environment = new CYVIVEXEnvironment(factory.Object, 0);
            // No stored record behind the registered system object assignments.
            factory.Setup(f => f.GetBaseObject(It.IsAny<MetaClass>(), It.IsAny<Guid>())).Returns((BaseClass)null);
            // As the system objects initializer defines and registers them at start.
            definitions.DefineDefaultSystemStrings(environment);
            var classifications = definitions.DefineSystemClassifications(environment);
            classes = definitions.DefineSystemMetaClasses(environment);
            properties = definitions.DefineSystemMetaProperties(environment);
            var lists = definitions.DefineSystemSelectiveLists(environment);
            foreach (BaseClass systemObject in classes.Cast<BaseClass>().Union(properties).Union(classifications).Union(lists)
                .Union(lists.SelectMany(sl => sl.SelectiveItems)))
            {
                environment.AddSystemObject(systemObject);
            }
        }

        [Fact]
        public void ProviderRunsTheVersionsInAscendingOrder()
        {
            List<Version> versions = DLMSystemDefinitionProvider.Instance.GetSupportedVersions();

            Assert.Equal(7, versions.Count);
            Assert.Equal(versions.OrderBy(v => v), versions);
            Assert.Equal(versions.Count, versions.Distinct().Count());
            Assert.Equal(definitions.Version, DLMSystemDefinitionProvider.Instance.GetHighestSupportedVersion());
        }

        [Fact]
        public void EveryMetaClassAndPropertyHasItsOwnId()
        {
            Assert.All(classes, mc => Assert.NotEqual(Guid.Empty, mc.UID));
            Assert.All(classes, mc => Assert.False(string.IsNullOrEmpty(mc.Name)));
            Assert.Empty(classes.GroupBy(mc => mc.UID).Where(g => g.Count() > 1).Select(g => g.First().Name));
            Assert.All(properties, mp => Assert.NotEqual(Guid.Empty, mp.UID));
            Assert.Empty(properties.GroupBy(mp => mp.UID).Where(g => g.Count() > 1).Select(g => g.First().Name));
        }

        [Fact]
        public void EveryPropertyAMetaClassDeclaresIsDefined()
        {
            var defined = new HashSet<Guid>(properties.Select(mp => mp.UID));

            // A proxy class also lists the import/export properties it builds from its proxy properties.
            var undefined = classes.SelectMany(mc => mc.MetaProperties
                .Where(mp => !defined.Contains(mp.UID))
                .Where(mp => !(mc is MetaProxy && (mp.Name.StartsWith("IMP_") || mp.Name.StartsWith("EXP_"))))
                .Select(mp => mc.Name + "." + mp.Name));

            Assert.Empty(undefined);
            Assert.True(classes.Sum(mc => mc.MetaProperties.Count) > 0);
        }

        // The preset settings, shared and per user, are of their root's preset setting type (the number the context
        // scope's meta definitions give the clients).
        [Fact]
        public void ThePresetSettingClassesAreOfTheirRootsType()
        {
            var root = classes.OfType<PresetSettingRootMetaClass>().Single();

            Assert.Equal(new[] { MetaClassTypes.PRESET_SETTING, MetaClassTypes.PRESET_SETTING },
                classes.Where(mc => mc.Inheritance == root).Select(mc => mc.ClassType).ToArray());
        }

        // The context-scope data class is derived from its template as the kernel derives a relation's data class: of
        // the template's relation data type, made under its own runtime name rather than as the template.
        [Fact]
        public void TheContextScopeDataClassIsDerivedFromItsTemplate()
        {
            var data = classes.OfType<ContextScopeRelationDataMetaClass>().Single();

            Assert.Equal(MetaClassTypes.RelationData, data.InheritedClassType);
            Assert.Equal("CYVIVEX.Runtime.Sys.SYSREL_CONTEXTSCOPE", data.RuntimeTypeName);
        }

        [Fact]
        public void EveryMetaClassOfTheDefinitionsIsListed()
        {
            var listed = new HashSet<MetaClass>(classes);
            var members = new List<string>();
            for (Type type = definitions.GetType(); type != typeof(SystemDefinitionsBase); type = type.BaseType)
            {
                foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (typeof(MetaClass).IsAssignableFrom(property.PropertyType) && property.GetIndexParameters().Length == 0)
                    {
                        var mc = (MetaClass)property.GetValue(definitions);
                        if (mc == null || !listed.Contains(mc))
                            members.Add(type.Name + "." + property.Name);
                    }
                }
            }

            Assert.Empty(members);
        }
    }
}
