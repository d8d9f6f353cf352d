using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.Debugable.Commands
{
    /// <summary>
    /// Runs the active document's code (the snippet editor compiles and calls it).
    /// </summary>
    [CommandDefinition]
    public class RunCommandDefinition : CommandDefinition
    {
        public const string CommandName = "Debug.Run";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Run"; }
        }

        public override string ToolTip
        {
            get { return "Compiles and runs the code"; }
        }

        public override Uri IconSource
        {
            get { return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Run.png"); }
        }

        /// <summary>
        /// F5 runs the code, as in the Debug menu.
        /// </summary>
        [Export]
        public static CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<RunCommandDefinition>(new KeyGesture(Key.F5), CommandKeyboardShortcutFilter.Default);
    }
}
