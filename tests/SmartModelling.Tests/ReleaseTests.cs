/*
 * Tests a worksheet's Preview Release and Release on an inheritance graph, against a kernel
 * environment built from the system definitions over a mocked data factory. The factory reads and
 * writes the _stored dictionary keyed by UID. Lookups return what the dictionary holds,
 * UpdateRecords writes each record into it, and new instances come from the data layer's own
 * factory. The constructor defines the system objects and initializes the environment, then adds
 * the pool meta class and the class-to-meta-property relation. The single test models a new meta
 * class with one new meta property and previews it, checking that nothing is stored until Release
 * writes the class, the property and their assignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.Data;
using CYVIVEX.Data.DynamicLiveMode;
using CYVIVEX.Data.SystemDefinitions;
using CYVIVEX.Kernel;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.Actions;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.Progress;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Modules.Shell.ViewModels;
using Moq;
using Xunit;
using static CYVIVEX.SmartModelling.Common.CommonAccess;

namespace SmartModelling.Tests
{
    /// <summary>
    /// A worksheet's Preview Release and Release on a kernel environment of the system definitions,
    /// over a data factory with no database behind it (system objects and saved records kept by UID).
    /// </summary>
    public class ReleaseTests
    {
        /// <summary>
        /// DefaultValue.Mock makes every factory member not set up below return a mock rather than
        /// null.
        /// </summary>
        private readonly Mock<IUBIKDataFactory> _factory = new Mock<IUBIKDataFactory> { DefaultValue = DefaultValue.Mock };
        private readonly Dictionary<Guid, BaseClass> _stored = new Dictionary<Guid, BaseClass>();
        /// <summary>
        /// Built in the constructor over the mocked factory; xUnit creates a new instance for each
        /// test, so no environment is shared between tests.
        /// </summary>
        private readonly CYVIVEXEnvironment _environment;
        private readonly ShellViewModel _shell = new ShellViewModel();
        private readonly InspectorViewModel _inspector = new InspectorViewModel();

        static ReleaseTests()
        {
            // ModellingTests' type initializer sets up the graph classes as Mono without WPF allows.
            RuntimeHelpers.RunClassConstructor(typeof(ModellingTests).TypeHandle);
        }

        public ReleaseTests()
        {
            _environment = new CYVIVEXEnvironment(_factory.Object, 0);
            var provider = DLMSystemDefinitionProvider.Instance;
            // Uses the definitions of the highest version the provider supports.
            var definitions = provider.GetSystemDefinitions(provider.GetHighestSupportedVersion());
            definitions.DefineDefaultSystemStrings(_environment);
            var classes = definitions.DefineSystemMetaClasses(_environment);
            // Union joins the meta classes, meta properties and selective lists into one sequence
            // and drops repeated entries, so each system object is added and stored once.
            var systemObjects = classes.Cast<BaseClass>().Union(definitions.DefineSystemMetaProperties(_environment))
                .Union(definitions.DefineSystemSelectiveLists(_environment));
            foreach (BaseClass systemObject in systemObjects)
            {
                _environment.AddSystemObject(systemObject);
                // Also stored by UID so the factory lookups set up below can find system objects.
                _stored[systemObject.UID] = systemObject;
            }
            var dataLayer = new DLMUBIKDataFactory();
            // Each lookup reads _stored and returns null for an unknown UID; MetaClass also gives
            // null when the stored object is not a meta class.
            _factory.Setup(f => f.MetaClass(It.IsAny<Guid>())).Returns((Guid id) => Stored(id) as MetaClass);
            _factory.Setup(f => f.SystemObject(It.IsAny<Guid>())).Returns((Guid id) => Stored(id));
            _factory.Setup(f => f.GetBaseObject(It.IsAny<MetaClass>(), It.IsAny<Guid>())).Returns((MetaClass mc, Guid id) => Stored(id));
            _factory.Setup(f => f.DeliverObject(It.IsAny<MetaClass>(), It.IsAny<Guid>(), out It.Ref<bool>.IsAny))
                .Returns((MetaClass mc, Guid id, bool outOfDate) => Stored(id));
            // New instances come from the data layer's factory, so they are the kernel's own
            // record types.
            _factory.Setup(f => f.CreateInstance(It.IsAny<MetaClass>(), It.IsAny<Guid?>()))
                .Returns((MetaClass mc, Guid? id) => dataLayer.CreateInstance(mc, id));
            // Saving writes each record into _stored under its UID, replacing any earlier version,
            // and always reports success; the conflicts list is not filled.
            _factory.Setup(f => f.UpdateRecords(It.IsAny<IUpdateRecordItem[]>(), out It.Ref<CYVIVEXClassList<BaseClass>>.IsAny))
                .Returns((IUpdateRecordItem[] records, CYVIVEXClassList<BaseClass> conflicts) =>
            {
                foreach (var record in records)
                    _stored[record.DataObject.UID] = record.DataObject;
                return true;
            });
            // The system rules (unique names) are database queries; there is no database here.
            _environment.PerformSystemRuleChecks = false;
            _environment.BeginInit();
            _environment.EndInit(true);
            // The customizing's pool of new meta classes, and the meta property relation as the definitions store it.
            _environment.AddSystemObject(SystemObjects.POOL_METACLASS, classes.OfType<CustomMetaClassMetaClass>().Single());
            // The relation is created from the environment's relation meta class and links the
            // class meta class to the meta property meta class, using the relation data meta class
            // from the definitions.
            var relation = (Relationship)_environment.GetSystemMetaClass(SystemObjects.RelationMetaClass).CreateNewInstance();
            relation.SetLinkedObject(SystemStrings.Relation_FirstRole, _environment.GetSystemMetaClass(SystemObjects.CYVIVEXClass));
            relation.SetLinkedObject(SystemStrings.Relation_SecondRole, _environment.GetSystemMetaClass(SystemObjects.MetaPropertyClass));
            relation.SetLinkedObject(SystemStrings.Relation_RelationDataClass, classes.OfType<MetaClassMetaPropertyRelationDataMetaClass>().Single());
            _environment.AddSystemObject(SystemObjects.MetaClass_to_MetaProperty_Relation, relation);
            // Any meta class asked about is given this one relation.
            _factory.Setup(f => f.RelationsByMetaClass(It.IsAny<MetaClass>())).Returns(new CYVIVEXClassList<Relationship> { relation });

            PlatformProvider.Current = new ModellingTests.InlinePlatform();
            SmartModelerUIService.EventAggregator = new EventAggregator();
            // IProgress resolves to a new progress view on each request; types other than these
            // two resolve to null.
            IoC.GetInstance = (type, key) => type == typeof(IProgress) ? new ProgressViewModel() : type == typeof(IShell) ? (object)_shell : null;
            _shell.ActivateAsync().Wait();
        }

        private BaseClass Stored(Guid id)
        {
            BaseClass o;
            // Returns null on a miss, which the factory setups pass on as not found.
            return _stored.TryGetValue(id, out o) ? o : null;
        }

        [Fact]
        public async Task Preview_lists_and_release_creates_a_new_meta_class_under_its_parent_with_a_new_meta_property_assigned()
        {
            // Static service state; the test sets it for the release code and clears it again at
            // the end.
            SmartModelerObjectService.CYVIVEXEnvironment = _environment;
            var baseClass = _environment.GetSystemMetaClass(SystemObjects.NAMEDBASECLASS);
            var graph = new InheritanceGraphViewModel(_inspector, new ISmartModelCommand<SMMetaClass>[0]);
            _shell.OpenDocument(graph);
            var parent = SmartModelFactory.CreateMetaClassSmartModel(baseClass);
            // The new class is PUMP in namespace Custom.Plant, with the system named base class as
            // its parent.
            var pump = SmartModelFactory.CreateMetaClassSmartModel(Guid.NewGuid(), "Custom.Plant", "PUMP", "Pump", parent);
            var element = new ModellingTests.ClassElement(pump, graph);
            graph.AddSmartModel(pump);
            // Runs the add action directly, giving the class one new meta property, which the
            // output below shows as NEW_SMMetaProperty.
            new AddMetaProperty(graph, element, null, -1, null).Execute();
            var property = pump.MetaProperties.Single().MetaProperty;
            var output = new List<string>();
            // Collects the output messages the release handlers send.
            SmartModelerUIService.UIServiceOutputMessageEventHandler collect = (s, m) => output.Add(m);
            SmartModelerUIService.OutputMessageReceived += collect;

            // The handlers do not read their command (whose definition binds a WPF key gesture).
            await ((ICommandHandler<ValidateReleaseCommandDefinition>)graph).Run(null);
            // Preview lists the property's creation, then the class's creation, then the
            // assignment.
            Assert.Equal(new[] { "NEW_SMMetaProperty: create", "Custom.Plant.PUMP: create", "NEW_SMMetaProperty: assign to Custom.Plant.PUMP" },
                output);
            // Preview writes nothing: the class's UID is not in the store.
            Assert.Null(Stored(pump.UBIKID));
            output.Clear();
            await ((ICommandHandler<ReleaseCommandDefinition>)graph).Run(null);
            // Unsubscribed so the static event stops feeding this test's list.
            SmartModelerUIService.OutputMessageReceived -= collect;

            Assert.Equal(new[] { "NEW_SMMetaProperty: released (create)", "Custom.Plant.PUMP: released (create)",
                "NEW_SMMetaProperty: released (assign to Custom.Plant.PUMP)" }, output);
            // Release stored a meta class under the smart model's UID, with the name, namespace
            // and parent carried over.
            var metaClass = Assert.IsAssignableFrom<MetaClass>(Stored(pump.UBIKID));
            Assert.Equal(new object[] { "PUMP", "Custom.Plant", baseClass },
                new object[] { metaClass.Name, metaClass.Namespace, metaClass.Inheritance });
            var metaProperty = Assert.IsAssignableFrom<MetaProperty>(Stored(property.UBIKID));
            // The new property is released as a string property.
            Assert.Equal(PropertyTypes.String, metaProperty.PropertyType);
            // Exactly one relation data record was saved, and it links the class as owner to the
            // property as child.
            var assignment = Assert.Single(_stored.Values.OfType<RelationData>());
            Assert.Equal(new RelationalObject[] { metaClass, metaProperty }, new[] { assignment.Owner, assignment.Child });
            // Cleared so the static service no longer holds this test's environment.
            SmartModelerObjectService.CYVIVEXEnvironment = null;
            graph.CloseWithoutAsking = true;
            _shell.CloseDocument(graph);
        }
    }
}
