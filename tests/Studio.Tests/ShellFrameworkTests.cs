/*
 * Exercises shell framework types without a window: command routing between the active document
 * and a global handler, PersistedDocument naming and dirty marking, UndoRedoManager history,
 * toolbox filtering by document type, and a ShellViewModel composed through MEF. The sample
 * command, document and toolbox element types declared here are also used by ShellMenuTests. Each
 * test replaces the static IoC.GetInstance with only the services it needs, so the tests depend on
 * running one after another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;
using CYVIVEX.WPF.Gemini.Modules.Toolbox;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo;
using Xunit;

namespace Studio.Tests
{
    /// <summary>
    /// The command the routing and menu tests run. Its Text is what the menu test expects to find
    /// on the menu item.
    /// </summary>
    [CommandDefinition]
    public class SampleCommandDefinition : CommandDefinition
    {
        public override string Name => "Sample.Run";
        public override string Text => "Run";
        public override string ToolTip => "Run sample";
    }

    /// <summary>
    /// Records each persistence hook and each command run in Calls, so tests can check which calls
    /// happened and in what order. CanRun feeds the command's Enabled flag through Update.
    /// </summary>
    public class SampleDocument : PersistedDocument, ICommandHandler<SampleCommandDefinition>
    {
        public readonly List<string> Calls = new List<string>();
        public bool CanRun = true;

        protected override Task DoNew() { Calls.Add("new"); return TaskUtility.Completed; }
        protected override Task DoLoad(string filePath) { Calls.Add("load " + filePath); return TaskUtility.Completed; }
        protected override Task DoSave(string filePath) { Calls.Add("save " + filePath); return TaskUtility.Completed; }

        /// <summary>
        /// Only the enabled state is set here, and the routing test expects CanExecute to follow
        /// it.
        /// </summary>
        void ICommandHandler<SampleCommandDefinition>.Update(Command command) { command.Enabled = CanRun; }
        Task ICommandHandler<SampleCommandDefinition>.Run(Command command) { Calls.Add("run"); return TaskUtility.Completed; }
    }

    /// <summary>
    /// Counts the runs it receives. The routing test expects it to get the command only when the
    /// active document does not handle it.
    /// </summary>
    [CommandHandler]
    public class GlobalSampleHandler : CommandHandlerBase<SampleCommandDefinition>
    {
        public int Runs;
        public override Task Run(Command command) { Runs++; return TaskUtility.Completed; }
    }

    /// <summary>
    /// Four toolbox items: two for SampleDocument in category "B", one for its base type
    /// PersistedDocument in "A", and one for an unrelated type. The toolbox test expects the
    /// base-type item to be included and the unrelated one to be left out.
    /// </summary>
    [ToolboxItem(typeof(SampleDocument), "Zeta", "B")]
    public class ZetaElement { }

    [ToolboxItem(typeof(SampleDocument), "Alpha", "B")]
    public class AlphaElement { }

    [ToolboxItem(typeof(PersistedDocument), "Note", "A")]
    public class NoteElement { }

    [ToolboxItem(typeof(ShellFrameworkTests), "Other", "A")]
    public class OtherElement { }

    public class ShellFrameworkTests
    {
        /// <summary>
        /// OpenDocument only sets the active items and never adds the document to Documents; the
        /// routing test needs nothing more.
        /// </summary>
        private class FakeShell : IShell
        {
            public IDocument ActiveItem { get; set; }
            public ILayoutItem ActiveLayoutItem { get; set; }
            public IObservableCollection<IDocument> Documents { get; } = new BindableCollection<IDocument>();
            public IObservableCollection<ITool> Tools { get; } = new BindableCollection<ITool>();
            public void ShowTool<TTool>() where TTool : ITool { }
            public void ShowTool(ITool model) { }
            public void OpenDocument(IDocument model) { ActiveItem = model; ActiveLayoutItem = model; }
            public void CloseDocument(IDocument document) { }
        }

        [Fact]
        public void Command_runs_on_the_active_document_else_on_the_global_handler()
        {
            var shell = new FakeShell();
            var global = new GlobalSampleHandler();
            var definition = new SampleCommandDefinition();
            var service = new CommandService(new CommandDefinitionBase[] { definition });
            var router = new CommandRouter(new ICommandHandler[] { global });
            // IShell resolves to the fake shell and CommandRouter to the router; every other type
            // falls back to the command service.
            IoC.GetInstance = (type, key) => type == typeof(IShell) ? shell : type == typeof(CommandRouter) ? router : service;

            // Looking up the command by definition type and by definition instance is expected to
            // return the same TargetableCommand.
            TargetableCommand command = service.GetTargetableCommand(service.GetCommand(service.GetCommandDefinition(typeof(SampleCommandDefinition))));
            Assert.Same(command, service.GetTargetableCommand(service.GetCommand(definition)));

            Assert.True(command.CanExecute(null));
            // No document is active yet, so the run goes to the global handler.
            command.Execute(null);
            Assert.Equal(1, global.Runs);

            var document = new SampleDocument();
            shell.OpenDocument(document);
            // With the document active, it handles the run, and the global count stays at 1.
            command.Execute(null);
            Assert.Equal(new[] { "run" }, document.Calls);
            Assert.Equal(1, global.Runs);

            document.CanRun = false;
            Assert.False(command.CanExecute(null));

            // A type that is not a registered command definition is expected to throw.
            Assert.Throws<InvalidOperationException>(() => service.GetCommandDefinition(typeof(GlobalSampleHandler)));
        }

        [Fact]
        public async Task Persisted_document_names_itself_after_its_file_and_marks_unsaved_changes()
        {
            var document = new SampleDocument();
            // New is expected to call DoNew, mark the document as new and use the given name as
            // the display name.
            await document.New("Unnamed.ucs");
            Assert.True(document.IsNew);
            Assert.Equal("Unnamed.ucs", document.DisplayName);

            document.IsDirty = true;
            // A trailing "*" marks unsaved changes.
            Assert.Equal("Unnamed.ucs*", document.DisplayName);

            // Save is expected to clear IsNew and IsDirty and to take the display name from the
            // file name only, keeping the full path in FilePath.
            await document.Save("/tmp/work/Snippet.ucs");
            Assert.False(document.IsNew);
            Assert.False(document.IsDirty);
            Assert.Equal("Snippet.ucs", document.DisplayName);
            Assert.Equal("/tmp/work/Snippet.ucs", document.FilePath);

            await document.Load("/tmp/work/Other.ucs");
            // Each hook received the path it was called with, in call order.
            Assert.Equal(new[] { "new", "save /tmp/work/Snippet.ucs", "load /tmp/work/Other.ucs" }, document.Calls);
            Assert.Equal("Other.ucs", document.FileName);
        }

        /// <summary>
        /// Value counts executes minus undos, so 0 means the action is undone.
        /// </summary>
        private class CountingAction : IUndoableAction
        {
            public int Value;
            public string Name => "count";
            public void Execute() { Value++; }
            public void Undo() { Value--; }
        }

        [Fact]
        public void Undo_and_redo_follow_the_history_and_a_new_action_drops_the_redo_steps()
        {
            var manager = new UndoRedoManager();
            var first = new CountingAction();
            var second = new CountingAction();

            manager.ExecuteAction(first);
            manager.ExecuteAction(second);
            // Undo(5) asks for more steps than the two in the history; the test expects it to stop
            // after undoing both.
            manager.Undo(5);
            Assert.Equal(0, first.Value + second.Value);
            Assert.False(manager.CanUndo);

            // Redo(1) re-executes only the oldest undone action, which is first, and leaves second
            // undone.
            manager.Redo(1);
            Assert.Equal(1, first.Value);
            Assert.Equal(0, second.Value);

            // A new action drops the pending redo of second while keeping the undo history.
            manager.ExecuteAction(new CountingAction());
            Assert.False(manager.CanRedo);
            Assert.True(manager.CanUndo);
        }

        [Fact]
        public void Toolbox_lists_the_items_for_the_active_document_type_by_category_and_name()
        {
            var toolbox = new ToolboxViewModel();
            toolbox.RefreshItems(new SampleDocument());

            // Keeps only this namespace's items, so items declared in other namespaces do not
            // change the expected list. The expected order is category "A" before "B", then by
            // name: Note, Alpha, Zeta.
            var items = toolbox.Items.Where(i => i.ItemType.Namespace == typeof(ShellFrameworkTests).Namespace).ToList();
            Assert.Equal(new[] { typeof(NoteElement), typeof(AlphaElement), typeof(ZetaElement) }, items.Select(i => i.ItemType));

            // Without a document the toolbox lists nothing.
            toolbox.RefreshItems(null);
            Assert.Empty(toolbox.Items);
        }
    }
}

namespace Studio.Tests
{
    using System.ComponentModel.Composition.Hosting;
    using CYVIVEX.WPF.Gemini.Modules.Shell.ViewModels;

    public class SampleTool : Tool { }

    public class ShellTests
    {
        [Fact]
        public void Shell_opens_documents_one_active_at_a_time_shows_tools_once_and_closes_documents()
        {
            // Only the shell part: the rest of the framework names WPF input types Mono does not have.
            var catalog = new TypeCatalog(typeof(ShellViewModel));
            // The catalog holds only the shell part. The resolver returns the one SampleTool
            // instance for its type and asks the container for every other type by contract name.
            var container = new CompositionContainer(catalog);
            var tool = new SampleTool();
            IoC.GetInstance = (type, key) => type == typeof(SampleTool) ? tool : container.GetExportedValue<object>(System.ComponentModel.Composition.AttributedModelServices.GetContractName(type));
            // The shell is resolved through IoC, so it goes through the resolver above.
            var shell = IoC.Get<IShell>();
            // Shown as the main window, the shell is activated and activates its documents from then on.
            ((IActivate)shell).ActivateAsync().Wait();

            var first = new SampleDocument();
            var second = new SampleDocument();
            shell.OpenDocument(first);
            shell.OpenDocument(second);
            // Both documents are listed in the order they were opened. The second one opened is
            // the active one, and the first is deactivated.
            Assert.Equal(new IDocument[] { first, second }, shell.Documents);
            Assert.Same(second, shell.ActiveItem);
            Assert.True(second.IsActive);
            Assert.False(first.IsActive);

            // Opening the same tool by type and then by instance leaves one entry in Tools, and
            // that tool becomes the active, selected layout item.
            shell.ShowTool<SampleTool>();
            shell.ShowTool(tool);
            Assert.Single(shell.Tools);
            Assert.Same(tool, shell.ActiveLayoutItem);
            Assert.True(tool.IsSelected);

            // Closing the active document is expected to make the remaining one active.
            shell.CloseDocument(second);
            Assert.Equal(new IDocument[] { first }, shell.Documents);
            Assert.Same(first, shell.ActiveItem);
        }
    }
}
