using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;

namespace CYVIVEX.WPF.Gemini.Modules.Shell.Commands
{
    /// <summary>
    /// Saves the active document to its file.
    /// </summary>
    [CommandDefinition]
    public class SaveFileCommandDefinition : CommandDefinition
    {
        public const string CommandName = "File.SaveFile";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Save"; }
        }

        public override string ToolTip
        {
            get { return "Save"; }
        }
    }

    /// <summary>
    /// Ctrl+S saves the active document; apart from the definition, so the definition loads where no WPF input types exist.
    /// </summary>
    public static class SaveFileKeyboardShortcut
    {
        [Export]
        public static CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<SaveFileCommandDefinition>(
            new KeyGesture(Key.S, ModifierKeys.Control));
    }

    /// <summary>
    /// Saves the shell's active document when it is kept in a file: to its path, or (new or never saved) to the path
    /// the user chooses, offered with the file types of the editor provider that handles its name.
    /// </summary>
    [CommandHandler]
    public class SaveFileCommandHandler : CommandHandlerBase<SaveFileCommandDefinition>
    {
        private readonly IShell _shell;
        private readonly IEditorProvider[] _editorProviders;

        [ImportingConstructor]
        public SaveFileCommandHandler(IShell shell, [ImportMany] IEditorProvider[] editorProviders)
        {
            _shell = shell;
            _editorProviders = editorProviders;
        }

        public override void Update(Command command)
        {
            command.Enabled = _shell.ActiveItem is IPersistedDocument;
        }

        public override async Task Run(Command command)
        {
            IPersistedDocument document = _shell.ActiveItem as IPersistedDocument;
            if (document == null)
                return;
            string filePath = document.IsNew || string.IsNullOrEmpty(document.FilePath) ? ChooseFilePath(document) : document.FilePath;
            if (filePath != null)
                await document.Save(filePath);
        }

        /// <summary>
        /// The path chosen in the save dialog, or null when the user cancels.
        /// </summary>
        private string ChooseFilePath(IPersistedDocument document)
        {
            var dialog = new Microsoft.Win32.SaveFileDialog { FileName = document.FileName };
            IEditorProvider provider = _editorProviders.FirstOrDefault(p => p.Handles(document.FileName));
            if (provider != null)
                dialog.Filter = string.Join("|", provider.FileTypes.Select(t => string.Format("{0} (*{1})|*{1}", t.Name, t.FileExtension)));
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
