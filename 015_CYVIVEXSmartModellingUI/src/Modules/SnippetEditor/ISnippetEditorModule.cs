namespace CYVIVEX.SmartModelling.UI.Modules.SnippetEditor
{
    using System.Collections.Generic;
    using ICSharpCode.AvalonEdit.Highlighting;
    using CYVIVEX.SmartModelling.UI.Modules.SnippetEditor.ViewModels;
    using CYVIVEX.WPF.Gemini.Framework;

    public interface ILanguageDefinition
    {
        string Name { get; }

        /// <summary>
        /// A sequence of extensions lets one language claim several file types. The highlighting
        /// itself is read-only, while the custom file name is settable.
        /// </summary>
        IEnumerable<string> FileExtensions { get; set; }

        IHighlightingDefinition SyntaxHighlighting { get; }

        string CustomSyntaxHighlightingFileName { get; set; }
    }

    public interface ISnippetEditorModule : IDocument
    {
        SnippetViewModel Snippet { get; set; }
    }

    /// <summary>
    /// The snippet editor that runs snippets in the debugger (chosen when the behavior browser's
    /// UseRoslyn setting is on).
    /// </summary>
    public interface ISnippetDebuggerModule : ISnippetEditorModule
    {
    }
}
