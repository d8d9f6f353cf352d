/*
 * Describes the quick-publish shell command by name, text, tooltip and pack-URI icon, and exports
 * a Ctrl+F5 shortcut for it through MEF.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;

using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;



namespace CYVIVEX.SmartStudio.Modules.EnvironmentEditor.Commands
{
    [CommandDefinition]
    public class PublishNewVersionCommandDefinition : CommandDefinition
    {
        public const string CommandName = "Environment.Publish";
        public override string Name { get { return CommandName; } }
        public override string Text { get { return "Quick publish new version"; } }
        public override string ToolTip { get { return "Quick publish new version"; } }

        public override Uri IconSource { get { return new Uri("pack://application:,,,/CYVIVEX.SmartStudio;component/Modules/EnvironmentView/Resources/fast-forward.png"); } }

        /// <summary>
        /// The gesture needs Control plus F5, so a bare F5 does not trigger it, while F8, F9, F10
        /// and F12 belong to other commands here.
        /// </summary>
        [Export]
        public static CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<PublishNewVersionCommandDefinition>(new KeyGesture(Key.F5, ModifierKeys.Control));
    }
}
