/*
 * Runs the open snippet editor command by creating a new SnippetEditorViewModel, starting it as
 * "Untitled.cs" and opening it in the shell. The shell is injected through the constructor. Update
 * is empty, so the command's state is never changed here.
 */
namespace CYVIVEX.SmartModelling.UI.Modules.SnippetEditor.Commands
{
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;
    using CYVIVEX.SmartModelling.UI.Modules.SnippetEditor.ViewModels;
    using CYVIVEX.WPF.Gemini.Framework.Commands;
    using CYVIVEX.WPF.Gemini.Framework.Services;
    using CYVIVEX.WPF.Gemini.Framework.Threading;

    [CommandHandler]
    public class OpenSnippetEditorCommandHandler : CommandHandlerBase<OpenSnippetEditorCommandDefinition>
    {
        private readonly IShell _shell;

        [ImportingConstructor]
        public OpenSnippetEditorCommandHandler(IShell shell)
        {
            _shell = shell;
        }

        public override void Update(Command command)
        {
        }

        public override Task Run(Command command)
        {
            
            SnippetEditorViewModel snippetEditor = new SnippetEditorViewModel();
            snippetEditor.New("Untitled.cs");
            _shell.OpenDocument(snippetEditor);

            // The work runs synchronously, so an already-completed task is returned.
            return TaskUtility.Completed;
        }
    }
}
