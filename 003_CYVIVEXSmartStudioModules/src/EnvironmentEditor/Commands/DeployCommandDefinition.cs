/*
 * Describes the deploy-customizing shell command by name, text, tooltip and pack-URI icon, and
 * exports an F8 shortcut for it through MEF.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;

using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;

using CYVIVEX.SmartModelling.UI.Services;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentEditor.Commands
{
    [CommandDefinition]
    public class DeployCommandDefinition : CommandDefinition
    {
        public const string CommandName = "Environment.Code.Deploy";
        public override string Name { get { return CommandName; } }
        public override string Text { get { return "Deploy customizing"; } }
        public override string ToolTip { get { return "Deploy customizing"; } }
        public override Uri IconSource { get { return new Uri("pack://application:,,,/CYVIVEX.SmartStudio;component/Modules/EnvironmentView/Resources/download.png"); } }

        /// <summary>
        /// The shortcut is a static exported field, so MEF can pick it up as a
        /// CommandKeyboardShortcut without creating an instance of the definition class.
        /// </summary>
        [Export]
        public static CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<DeployCommandDefinition>(new KeyGesture(Key.F8));
    }
}
