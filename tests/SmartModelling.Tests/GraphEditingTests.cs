/*
 * Tests drag-and-drop editing on an inheritance graph element and on a meta proxy element, and
 * undoing and redoing the result through the Edit menu's command path. Each test instance builds a
 * shell, an inspector, a progress view, and a command service and router that know only Undo and
 * Redo. IoC lookups are routed to these instances so the view models and commands resolve them.
 * Each test opens a graph as the shell's document, adds an element, drops an item on it and runs
 * commands through Run, then closes the graph without a prompt.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.Progress;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Modules.Shell.ViewModels;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo.Commands;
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
        /// <summary>
        /// Only the Undo and Redo definitions are registered, so Run can find no other command.
        /// </summary>
        private readonly CommandService _commands = new CommandService(new CommandDefinitionBase[] { new UndoCommandDefinition(), new RedoCommandDefinition() });
        private readonly CommandRouter _router;

        static GraphEditingTests()
        {
            // ModellingTests' set-up: Mono fails the first graph class it sets up on a WPF parameter.
            RuntimeHelpers.RunClassConstructor(typeof(ModellingTests).TypeHandle);
        }

        public GraphEditingTests()
        {
            PlatformProvider.Current = new ModellingTests.InlinePlatform();
            SmartModelerUIService.EventAggregator = new EventAggregator();
            // The handlers take the shell so they act on whichever document it has active.
            _router = new CommandRouter(new ICommandHandler[] { new UndoCommandHandler(_shell), new RedoCommandHandler(_shell) });
            // Any type other than these four resolves to null; the cast to object gives the
            // conditional chain a common type.
            IoC.GetInstance = (type, key) =>
                type == typeof(IProgress) ? _progress : type == typeof(IShell) ? _shell : type == typeof(IInspectorTool) ? _inspector
                : type == typeof(CommandRouter) ? (object)_router : null;
            // Blocks until the shell is activated, before any test opens a document in it.
            _shell.ActivateAsync().Wait();
        }

        /// <summary>
        /// Runs Edit > Undo or Redo as its menu item does: on the shell's active document.
        /// </summary>
        private void Run<TDefinition>() where TDefinition : CommandDefinition
        {
            // Goes from definition to command to the targetable command, which the router binds to
            // a handler; the null argument is the command parameter.
            _commands.GetTargetableCommand(_commands.GetCommand(_commands.GetCommandDefinition(typeof(TDefinition)))).Execute(null);
        }

        [Fact]
        public void Meta_property_dropped_on_a_class_element_is_added_at_the_drop_index_undone_and_redone_from_the_edit_menu()
        {
            var graph = new InheritanceGraphViewModel(_inspector, new ISmartModelCommand<SMMetaClass>[0]);
            _shell.OpenDocument(graph);
            var pump = new SMMetaClass { UBIKID = Guid.NewGuid(), Name = "Pump" };
            // Index -1 appends, so the class starts with the single meta property Tag.
            pump.AddCopyOfMetaProperty(new SMMetaProperty { UBIKID = Guid.NewGuid(), Name = "Tag" }, -1);
            var element = new ModellingTests.ClassElement(pump, graph);
            graph.Elements.Add(element);
            var picked = new PickerItemViewModel(new SMMetaProperty { UBIKID = Guid.NewGuid(), Name = "Flow" }, Source.PROJECT);

            // What the element's drop target does with the picker's drag data dropped on its first row.
            IDropable target = element;
            // PostCheckData has to accept the picker item before Drop is called, as it would
            // during a drag.
            Assert.True(target.PostCheckData(picked));
            // Row index 0 places the new property before Tag.
            target.Drop(this, picked, 0, 10, 20);

            Assert.Equal(new[] { "Flow", "Tag" }, pump.MetaProperties.Select(mp => mp.MetaProperty.Name));
            Assert.Contains(element.MetaProperties, p => p.Name == "Flow");
            // The drop is recorded on the graph's undo manager, which the Edit menu commands reach
            // through the active document.
            Assert.True(graph.UndoRedoManager.CanUndo);

            Run<UndoCommandDefinition>();

            Assert.Equal(new[] { "Tag" }, pump.MetaProperties.Select(mp => mp.MetaProperty.Name));
            Assert.DoesNotContain(element.MetaProperties, p => p.Name == "Flow");

            Run<RedoCommandDefinition>();
            Assert.Equal(new[] { "Flow", "Tag" }, pump.MetaProperties.Select(mp => mp.MetaProperty.Name));
            // After the only undone step is redone, nothing is left to redo.
            Assert.False(graph.UndoRedoManager.CanRedo);
            // Closing without asking avoids a save prompt for the modified graph.
            graph.CloseWithoutAsking = true;
            _shell.CloseDocument(graph);
        }

        /// <summary>
        /// A meta proxy element without its connectors (their colours need WPF).
        /// </summary>
        private class ProxyElement : MetaProxyViewModel
        {
            public ProxyElement(SMMetaProxy proxy, MetaProxyGraphViewModel graph) : base(Source.PROJECT, proxy, graph) { }
            /// <summary>
            /// Left empty so no connectors are built for the element.
            /// </summary>
            public override void Initialize() { }
        }

        [Fact]
        public void Meta_proxy_property_dropped_on_a_meta_proxy_is_added_as_its_proxy_property_and_undone()
        {
            var graph = new MetaProxyGraphViewModel(_inspector, new ISmartModelCommand<SMMetaProxy>[0]);
            _shell.OpenDocument(graph);
            var proxy = new SMMetaProxy { UBIKID = Guid.NewGuid(), Name = "ErpPump" };
            proxy.AddCopyOfMetaProxyProperty(new SMMetaProxyProperty { UBIKID = Guid.NewGuid(), Name = "Tag" });
            var element = new ProxyElement(proxy, graph);
            graph.Elements.Add(element);

            // The toolbox's proxy property (the graph view makes it without a model) dropped on the first row.
            IDropable target = element;
            // Created without a model, as the toolbox makes it; the drop then adds a proxy
            // property to the proxy.
            var dropped = new MetaProxyPropertyViewModel();
            Assert.True(target.PostCheckData(dropped));
            target.Drop(this, dropped, 0, 10, 20);

            // The new proxy property goes in at row 0, which moves Tag to index 1, and the proxy's
            // meta properties stay empty.
            Assert.Equal(2, proxy.MetaProxyProperties.Count);
            Assert.Equal("Tag", proxy.MetaProxyProperties[1].Name);
            Assert.Empty(proxy.MetaProperties);
            // The element's rows wrap exactly the proxy's properties, in the same order.
            Assert.Equal(proxy.MetaProxyProperties, element.MetaProperties.Select(p => p.SmartModel));

            Run<UndoCommandDefinition>();

            Assert.Equal(new[] { "Tag" }, proxy.MetaProxyProperties.Select(p => p.Name));
            Assert.Equal(new[] { "Tag" }, element.MetaProperties.Select(p => p.Name));

            // The row's Remove takes it off the proxy, undoably.
            element.MetaProperties.Single().RemoveFromClass();
            Assert.Empty(proxy.MetaProxyProperties);
            // Removal goes through the same undo manager, so one Undo restores Tag.
            Run<UndoCommandDefinition>();
            Assert.Equal(new[] { "Tag" }, proxy.MetaProxyProperties.Select(p => p.Name));
            graph.CloseWithoutAsking = true;
            _shell.CloseDocument(graph);
        }
    }
}
