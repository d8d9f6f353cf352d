/*
 * Defines the ValidateRelease command, shown to users as "Preview Release". It supplies the
 * command's name, text, tooltip and icon, and exports a Ctrl+Alt+V shortcut at standard priority.
 * ToolBarDefinitions puts it at position 0 in the Worksheet group, ahead of Release.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.Worksheet
{
    /// <summary>
    /// The definition of the ValidateRelease command.
    /// </summary>
    [CommandDefinition]
    public class ValidateReleaseCommandDefinition : CommandDefinition
    {
        /// <summary>
        /// The Command Name.
        /// </summary>
        public const string CommandName = nameof(Modules.Worksheet) + ".ValidateRelease";

        /// <summary>
        /// The ValidateRelease Key gesture.
        /// </summary>
        [Export]
        public static CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<ValidateReleaseCommandDefinition>(new KeyGesture(Key.V, ModifierKeys.Control | ModifierKeys.Alt), CommandPriority.Standard);

        /// <summary>
        /// Yields "Worksheet.ValidateRelease", so the internal name differs from the label users
        /// see.
        /// </summary>
        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            // Text and tooltip are the same string, so the hover text repeats the label.
            get { return "Preview Release"; }
        }

        public override string ToolTip
        {
            get { return "Preview Release"; }
        }

        public override Uri IconSource
        {
            // Each read builds a new pack URI to the Validate image.
            get { return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Validate.png"); }
        }
    }
}
