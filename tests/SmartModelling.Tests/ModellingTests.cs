/*
 * Tests graph documents opened in a real ShellViewModel, with one progress view model, inspector,
 * shell and behavior browser per test class instance wired into IoC. The constructor swaps in a
 * platform that runs UI-thread work inline, gives the UI service a fresh event aggregator and
 * activates the shell. Each test can then open a graph, drive a drop, a selection or a command
 * through the graph or SmartModelerUIService, and check what reached the tools. Every test that
 * opens a graph sets CloseWithoutAsking and closes it at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.BehaviorBrowser;
using CYVIVEX.SmartModelling.UI.Modules.BehaviorBrowser.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.Commands;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.Progress;
using CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Modules.Shell.ViewModels;
using Xunit;
using static CYVIVEX.SmartModelling.Common.CommonAccess;

namespace SmartModelling.Tests
{
    /// <summary>
    /// Graphs opened in the studio's shell, with its progress and inspector tools.
    /// </summary>
    public class ModellingTests
    {
        /// <summary>
        /// The studio's platform with its UI-thread work done at once (no WPF dispatcher here).
        /// </summary>
        internal class InlinePlatform : XamlPlatformProvider, IPlatformProvider
        {
            /// <summary>
            /// Each call runs the action on the calling thread before returning, so work the view
            /// models hand to the UI thread has finished by the caller's next statement.
            /// </summary>
            void IPlatformProvider.BeginOnUIThread(System.Action action) => action();
            void IPlatformProvider.OnUIThread(System.Action action) => action();
            /// <summary>
            /// The returned task is the action's own task, with no dispatcher in between.
            /// </summary>
            Task IPlatformProvider.OnUIThreadAsync(Func<Task> action) => action();
        }

        /// <summary>
        /// These four instances are what the IoC lookup below returns, so every IProgress, IShell,
        /// IInspectorTool or IBehaviorBrowser resolved during a test is one the assertions can read
        /// directly.
        /// </summary>
        private readonly ProgressViewModel _progress = new ProgressViewModel();
        private readonly InspectorViewModel _inspector = new InspectorViewModel();
        private readonly ShellViewModel _shell = new ShellViewModel();
        private readonly BehaviorBrowserViewModel _browser = new BehaviorBrowserViewModel();

        /// <summary>
        /// Runs once, before the first test's constructor, so the type-load attempt comes before
        /// any graph is built.
        /// </summary>
        static ModellingTests()
        {
            // Mono, without WPF, fails the first graph class it sets up on GraphViewModel.PrintGraph's
            // WPF parameter; the graph classes set up after it load. (Activating a graph stops after its
            // subscriptions, at its connections' WPF colour; the shell does not wait for it.)
            try { FormatterServices.GetUninitializedObject(typeof(ApplicationGraphViewModel)); } catch (TypeLoadException) { }
        }

        public ModellingTests()
        {
            // PlatformProvider.Current is static, so each test instance replaces it, and it is set
            // before the shell is activated.
            PlatformProvider.Current = new InlinePlatform();
            // A new aggregator per test, so subscriptions made against an earlier test's
            // aggregator don't get messages published on this one.
            SmartModelerUIService.EventAggregator = new EventAggregator();
            // Anything else resolves to null rather than a new instance: asking for IShell gives
            // _shell, asking for an unlisted service gives null.
            IoC.GetInstance = (type, key) => type == typeof(IProgress) ? _progress : type == typeof(IShell) ? _shell : type == typeof(IInspectorTool) ? _inspector : type == typeof(IBehaviorBrowser) ? _browser : null;
            // Wait blocks until activation finishes, which needs no dispatcher with the inline
            // platform.
            _shell.ActivateAsync().Wait();
        }

        private static SMInstance Pump()
        {
            // A new UBIKID on each call, so two pumps from separate calls are distinct models
            // sharing name and description.
            return new SMInstance { UBIKID = Guid.NewGuid(), Name = "P-101", Description = "Feed pump" };
        }

        [Fact]
        public void Instance_dropped_on_a_graph_is_shown_and_put_in_its_situation_while_a_busy_token_is_posted()
        {
            var graph = new RelationInstanceGraphViewModel();
            _shell.OpenDocument(graph);
            var busy = new List<bool>();
            // Records each IsBusy value as it changes; the list is locked because the handler may
            // run on the thread that loads the element's details.
            _progress.PropertyChanged += (s, e) => { if (e.PropertyName == "IsBusy") lock (busy) busy.Add(_progress.IsBusy); };
            SMInstance pump = Pump();

            // Drops the picker item at 40, 60; the element's X and Y are checked against these
            // below.
            graph.Drop(this, new PickerItemViewModel(pump, Source.PROJECT), -1, 40, 60);
            // The element's details load in the background, under a busy token of their own.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => { lock (busy) return !graph.IsBusy && busy.Count > 0 && !busy.Last(); }, 10000));

            // Single fails unless the drop added exactly one element, and IsType checks it is a
            // relational instance element.
            var element = Assert.IsType<RelationalInstanceViewModel>(Assert.Single(graph.Elements));
            Assert.True(element.SmartModel.SoftEquals(pump));
            Assert.Equal(new[] { 40.0, 60.0 }, new[] { element.X, element.Y });
            Assert.Contains(graph.Situation.AllModels, m => m.SoftEquals(pump));
            // Distinct collapses repeated notifications, so the values must be busy then idle with
            // nothing else: true, true, false passes, false, true, false does not.
            lock (busy)
                Assert.Equal(new[] { true, false }, busy.Distinct());
            // Set before CloseDocument, as in every test here that opens a graph.
            graph.CloseWithoutAsking = true;
            _shell.CloseDocument(graph);
        }

        [Fact]
        public void Tool_panel_keeps_the_tool_last_shown_while_a_graph_becomes_active()
        {
            // The progress tool is shown first; opening a document must then change the active
            // layout item but leave ActiveTool on this tool.
            _shell.ShowTool(_progress);
            // An empty command array gives the graph no meta-class commands.
            var graph = new InheritanceGraphViewModel(_inspector, new ISmartModelCommand<SMMetaClass>[0]);
            _shell.OpenDocument(graph);

            Assert.Same(graph, _shell.ActiveLayoutItem);
            Assert.Same(_progress, _shell.ActiveTool);
            graph.CloseWithoutAsking = true;
            _shell.CloseDocument(graph);
        }

        [Fact]
        public void Selected_object_reaches_the_inspector_of_the_active_graph_with_plain_editors_for_its_properties()
        {
            var graph = new InheritanceGraphViewModel(_inspector, new ISmartModelCommand<SMMetaClass>[0]);
            _shell.OpenDocument(graph);
            var element = new RelationalInstanceViewModel(Source.PROJECT, Pump(), graph) { IsSelected = true };

            // The graph given to the element is the shell's active document when the selection is
            // set.
            SmartModelerUIService.SelectedObject = element;

            // The inspector receives the element's InspectableObject, not the element itself.
            Assert.Same(element.InspectableObject, _inspector.SelectedObject);
            // Single throws if no inspector, or more than one, is named Name.
            var name = Assert.IsType<TextBoxEditorViewModel>(_inspector.SelectedObject.Inspectors.Single(i => i.Name == "Name"));
            // Editing the editor's text writes through to the model: P-101 becomes P-102.
            name.Text = "P-102";
            Assert.Equal("P-102", element.SmartModel.Name);

            SmartModelerUIService.SelectedObject = null;
            Assert.Null(_inspector.SelectedObject);

            graph.CloseWithoutAsking = true;
            _shell.CloseDocument(graph);
            // Once the graph is closed, selecting its element no longer reaches the inspector, so
            // it stays null.
            SmartModelerUIService.SelectedObject = element;
            Assert.Null(_inspector.SelectedObject);
        }

        /// <summary>
        /// A class element without its connectors (their colours need WPF).
        /// </summary>
        internal class ClassElement : MetaClassViewModel
        {
            public ClassElement(SMMetaClass metaClass, InheritanceGraphViewModel graph) : base(Source.PROJECT, metaClass, graph) { }
            public override void Initialize() { }
        }

        [Fact]
        public void Select_owning_meta_class_selects_the_class_element_an_inherited_property_comes_from()
        {
            var graph = new InheritanceGraphViewModel(_inspector, new ISmartModelCommand<SMMetaClass>[0]);
            _shell.OpenDocument(graph);
            var equipment = new SMMetaClass { UBIKID = Guid.NewGuid(), Name = "Equipment" };
            // The Tag property is defined on Equipment; Pump only gets it through its Parent.
            equipment.AddCopyOfMetaProperty(new SMMetaProperty { UBIKID = Guid.NewGuid(), Name = "Tag" }, -1);
            var parent = new ClassElement(equipment, graph);
            var child = new ClassElement(new SMMetaClass { UBIKID = Guid.NewGuid(), Name = "Pump", Parent = equipment }, graph);
            // Elements are added directly rather than by a drop.
            graph.Elements.AddRange(new[] { parent, child });
            // The graph itself handles the select-owning-meta-class command.
            var handler = (ICommandHandler<SelectOwningMetaClassCommandDefinition>)graph;
            if (!UriParser.IsKnownScheme("pack")) // the definition's icon URI (WPF registers the scheme)
                UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
            // Building the Command reads the definition, whose icon URI needs the pack scheme
            // registered above.
            var command = new Command(new SelectOwningMetaClassCommandDefinition());

            // With a class element selected the command is disabled; it enables only once a meta
            // property is the selection.
            SmartModelerUIService.SelectedObject = child;
            handler.Update(command);
            Assert.False(command.Enabled);

            // child.MetaProperties holds the one property Pump inherits from Equipment.
            SmartModelerUIService.SelectedObject = child.MetaProperties.Single();
            handler.Update(command);
            Assert.True(command.Enabled);
            handler.Run(command);
            // Running it leaves exactly the parent selected, the class the Tag property comes
            // from.
            Assert.Equal(new ElementViewModel[] { parent }, graph.SelectedElements);

            graph.CloseWithoutAsking = true;
            _shell.CloseDocument(graph);
        }

        /// <summary>
        /// A scoped query element without its connectors (their colours need WPF).
        /// </summary>
        private class ScopedQueryElement : ScopedQueryViewModel
        {
            /// <summary>
            /// No graph is passed: the element is used on its own.
            /// </summary>
            public ScopedQueryElement(SMScopedQuery query) : base(Source.PROJECT, query, null) { }
            public override void Initialize() { }
        }

        [Fact]
        public void Query_item_selected_on_a_scoped_query_element_becomes_the_selected_object()
        {
            var query = SmartModelFactory.CreateQuerySmartModel(Guid.NewGuid(), "", "Pumps", "", new SMMetaClass { UBIKID = Guid.NewGuid(), Name = "Pump" });
            query.QueryItems.Add(SmartModelFactory.CreateQueryItemSmartModel(Guid.NewGuid(), "", "Tag", "", query));
            // FillInScopedQueryItemsFromQuery copies the query's one item, Tag, so
            // ScopedQueryItems holds exactly one.
            var scoped = SmartModelFactory.CreateScopedQuerySmartModel(query, null);
            scoped.FillInScopedQueryItemsFromQuery();
            var element = new ScopedQueryElement(scoped);

            var item = element.ScopedQueryItems.Single();
            // The item is marked selected first; the toggle then makes it the service's selected
            // object.
            item.IsSelected = true;
            element.ToggleQueryItemSelect();

            Assert.Same(item, SmartModelerUIService.SelectedObject);
            // Reset so the static selection does not carry into other tests.
            SmartModelerUIService.SelectedObject = null;
        }

        [Fact]
        public void Selected_meta_class_reaches_the_behavior_browser()
        {
            // The module is initialized before anything is selected, so the browser is hooked up
            // when the selection changes.
            new CYVIVEX.SmartModelling.UI.Modules.BehaviorBrowser.Module().Initialize();
            var equipment = new SMMetaClass { UBIKID = Guid.NewGuid(), Name = "Equipment" };

            SmartModelerUIService.SelectedObject = new ClassElement(equipment, new InheritanceGraphViewModel(_inspector, new ISmartModelCommand<SMMetaClass>[0])) { IsSelected = true };
            // The browser gets the element's meta class, not the element.
            Assert.Same(equipment, _browser.SelectedObject);

            SmartModelerUIService.SelectedObject = null;
            Assert.Null(_browser.SelectedObject);
        }
    }
}
