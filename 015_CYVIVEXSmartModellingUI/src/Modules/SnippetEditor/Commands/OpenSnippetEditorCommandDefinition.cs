/*
 * Defines the command that opens the snippet editor: its framework name, its menu text and
 * tooltip, and its icon. It also exports a Ctrl+J keyboard shortcut bound to this command through
 * the generic type argument. OpenSnippetEditorCommandHandler is matched to this definition by its
 * type.
 */
namespace CYVIVEX.SmartModelling.UI.Modules.SnippetEditor.Commands
{
    using Caliburn.Micro;
    using System;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Windows;
    using CYVIVEX.WPF.Gemini.Framework;
    using CYVIVEX.WPF.Gemini.Framework.Commands;
    using CYVIVEX.WPF.Gemini.Framework.Services;
    using System.Windows.Input;
    using Microsoft.Win32;
    using CYVIVEX.SmartModelling.UI.Common;
    using CYVIVEX.SmartModelling.UI.Modules.SnippetEditor.ViewModels;



    [CommandDefinition]
    public class OpenSnippetEditorCommandDefinition : CommandDefinition
    {
        /// <summary>
        /// Returned by Name, so the command is looked up under this string.
        /// </summary>
        public const string CommandName = "File.OpenSnippetEditor";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Snippet Editor"; }
        }

        public override string ToolTip
        {
            get { return "Snippet Editor"; }
        }

        public override Uri IconSource
        {
            get
            {
                // A pack URI that points to the image resource inside the
                // CYVIVEX.SmartModelling.UI assembly; a new Uri is built on each read.
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Code.PNG", UriKind.Absolute);
            }
        }

        [Export]
        public static CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<OpenSnippetEditorCommandDefinition>(new KeyGesture(System.Windows.Input.Key.J, ModifierKeys.Control), 5);
    }
}
