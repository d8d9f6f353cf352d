/*
 * Defines the Release command for the Gemini command framework: its name, display text, tooltip
 * and icon, plus an exported Ctrl+Alt+R keyboard shortcut at standard priority. It holds no
 * execution logic of its own. ToolBarDefinitions places it at position 1 in the Worksheet group,
 * after Preview Release.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.Worksheet
{
    /// <summary>
    /// The definition of the Release command.
    /// </summary>
    [CommandDefinition]
    public class ReleaseCommandDefinition : CommandDefinition
    {
        /// <summary>
        /// The Command Name.
        /// </summary>
        public const string CommandName = nameof(Modules.Worksheet) + ".Release";

        /// <summary>
        /// The ReleaseGraph Key gesture.
        /// </summary>
        [Export]
        public static CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<ReleaseCommandDefinition>(new KeyGesture(Key.R, ModifierKeys.Control | ModifierKeys.Alt), CommandPriority.Standard);

        /// <summary>
        /// Returns "Worksheet.Release", because nameof yields only the last segment of
        /// Modules.Worksheet.
        /// </summary>
        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Release"; }
        }

        public override string ToolTip
        {
            get { return "Release to CYVIVEX Environment"; }
        }

        public override Uri IconSource
        {
            // Each read creates a new pack URI to an image resource in the
            // CYVIVEX.SmartModelling.UI assembly.
            get { return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Release.png"); }
        }
    }
}
