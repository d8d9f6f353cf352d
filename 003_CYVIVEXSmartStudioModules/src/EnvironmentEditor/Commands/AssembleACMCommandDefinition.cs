/*
 * Describes one shell command by its fixed name, menu text, tooltip and pack-URI icon, and exports
 * a keyboard shortcut that binds F9 to it through MEF.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;

using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;


namespace CYVIVEX.SmartStudio.Modules.EnvironmentEditor.Commands
{
    [CommandDefinition]
    public class AssembleACMCommandDefinition : CommandDefinition
    {
        public const string CommandName = "Environment.ACM.Assemble";
        public override string Name { get { return CommandName; } }
        public override string Text { get { return "Assemble Meta-definitions"; } }
        public override string ToolTip { get { return "Assemble Meta-definitions"; } }
        public override Uri IconSource { get { return new Uri("pack://application:,,,/CYVIVEX.SmartStudio;component/Modules/EnvironmentView/Resources/search.png"); } }

        /// <summary>
        /// F9 is free among the shortcuts in these files, which also use F8, F10, F12, Ctrl+F5 and
        /// Ctrl+P.
        /// </summary>
        [Export]
        public static CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<AssembleACMCommandDefinition>(new KeyGesture(Key.F9));
    }
}
