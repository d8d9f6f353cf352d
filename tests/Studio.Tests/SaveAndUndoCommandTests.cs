using System.IO;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Modules.Shell.Commands;
using CYVIVEX.WPF.Gemini.Modules.Shell.ViewModels;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo.Commands;
using Xunit;

namespace Studio.Tests
{
    /// <summary>
    /// File > Save and Edit > Undo / Redo run on the shell's active document through the command router.
    /// </summary>
    public class SaveAndUndoCommandTests
    {
        private class StepAction : IUndoableAction
        {
            public int Steps;
            public string Name => "step";
            public void Execute() { Steps++; }
            public void Undo() { Steps--; }
        }

        private static TargetableCommand Setup<TDefinition>(ShellViewModel shell, TDefinition definition, ICommandHandler handler)
            where TDefinition : CommandDefinition
        {
            var service = new CommandService(new CommandDefinitionBase[] { definition });
            var router = new CommandRouter(new[] { handler });
            IoC.GetInstance = (type, key) => type == typeof(IShell) ? shell : type == typeof(CommandRouter) ? (object)router : service;
            ((IActivate)shell).ActivateAsync().Wait();
            return service.GetTargetableCommand(service.GetCommand(definition));
        }

        [Fact]
        public void Save_writes_the_active_document_to_its_file()
        {
            var shell = new ShellViewModel();
            TargetableCommand save = Setup(shell, new SaveFileCommandDefinition(), new SaveFileCommandHandler(shell, new IEditorProvider[0]));
            Assert.False(save.CanExecute(null));

            var document = new SampleDocument();
            string path = Path.Combine(Path.GetTempPath(), "Snippet.ucs");
            document.Load(path).Wait();
            document.IsDirty = true;
            shell.OpenDocument(document);

            Assert.True(save.CanExecute(null));
            save.Execute(null);
            Assert.Equal(new[] { "load " + path, "save " + path }, document.Calls);
            Assert.False(document.IsDirty);
        }

        [Fact]
        public void Undo_and_redo_take_back_and_repeat_the_last_action_of_the_active_document()
        {
            var shell = new ShellViewModel();
            TargetableCommand undo = Setup(shell, new UndoCommandDefinition(), new UndoCommandHandler(shell));
            var document = new SampleDocument();
            shell.OpenDocument(document);
            var action = new StepAction();
            document.UndoRedoManager.ExecuteAction(action);
            document.UndoRedoManager.ExecuteAction(action);

            undo.Execute(null);
            Assert.Equal(1, action.Steps);

            TargetableCommand redo = Setup(shell, new RedoCommandDefinition(), new RedoCommandHandler(shell));
            Assert.True(redo.CanExecute(null));
            redo.Execute(null);
            Assert.Equal(2, action.Steps);
            Assert.False(redo.CanExecute(null));
        }
    }
}
