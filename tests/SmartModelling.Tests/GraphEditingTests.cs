using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.Progress;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Modules.Shell.ViewModels;
using Xunit;

namespace SmartModelling.Tests
{
    /// <summary>
    /// The graphs' own editing actions, reached from a graph's elements in the studio's shell.
    /// </summary>
    public class GraphEditingTests
    {
        private readonly ProgressViewModel _progress = new ProgressViewModel();
        private readonly InspectorViewModel _inspector = new InspectorViewModel();
        private readonly ShellViewModel _shell = new ShellViewModel();

        static GraphEditingTests()
        {
            // ModellingTests' set-up: Mono fails the first graph class it sets up on a WPF parameter.
            RuntimeHelpers.RunClassConstructor(typeof(ModellingTests).TypeHandle);
        }

        public GraphEditingTests()
        {
            PlatformProvider.Current = new ModellingTests.InlinePlatform();
            SmartModelerUIService.EventAggregator = new EventAggregator();
            IoC.GetInstance = (type, key) =>
                type == typeof(IProgress) ? _progress : type == typeof(IShell) ? _shell : type == typeof(IInspectorTool) ? (object)_inspector : null;
            ((IActivate)_shell).ActivateAsync().Wait();
        }

        [Fact]
        public void Meta_property_dropped_on_a_class_element_is_added_at_the_drop_index_and_undone()
        {
            var graph = new InheritanceGraphViewModel(_inspector, new ISmartModelCommand<SMMetaClass>[0]);
            _shell.OpenDocument(graph);
            var pump = new SMMetaClass { UBIKID = Guid.NewGuid(), Name = "Pump" };
            pump.AddCopyOfMetaProperty(new SMMetaProperty { UBIKID = Guid.NewGuid(), Name = "Tag" }, -1);
            var element = new ModellingTests.ClassElement(pump, graph);
            graph.Elements.Add(element);
            var picked = new PickerItemViewModel(new SMMetaProperty { UBIKID = Guid.NewGuid(), Name = "Flow" }, Source.PROJECT);

            // What the element's drop target does with the picker's drag data dropped on its first row.
            IDropable target = element;
            Assert.True(target.PostCheckData(picked));
            target.Drop(this, picked, 0, 10, 20);

            Assert.Equal(new[] { "Flow", "Tag" }, pump.MetaProperties.Select(mp => mp.MetaProperty.Name));
            Assert.Contains(element.MetaProperties, p => p.Name == "Flow");
            Assert.True(graph.UndoRedoManager.CanUndo);

            graph.UndoRedoManager.Undo(1);

            Assert.Equal(new[] { "Tag" }, pump.MetaProperties.Select(mp => mp.MetaProperty.Name));
            Assert.DoesNotContain(element.MetaProperties, p => p.Name == "Flow");
            graph.CloseWithoutAsking = true;
            _shell.CloseDocument(graph);
        }
    }
}
