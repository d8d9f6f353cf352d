/*
 * Describes the deploy-context shell command by name, text, tooltip and pack-URI icon, and exports
 * an F10 shortcut for it through MEF.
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
    public class DeployACMCommandDefinition : CommandDefinition
    {
        /// <summary>
        /// The name ends in ACM.Deploy, which keeps it apart from Environment.Code.Deploy, the
        /// command with the text Deploy customizing and the F8 key.
        /// </summary>
        public const string CommandName = "Environment.ACM.Deploy";
        public override string Name { get { return CommandName; } }
        public override string Text { get { return "Deploy context"; } }
        public override string ToolTip { get { return "Deploy context"; } }
        public override Uri IconSource { get { return new Uri("pack://application:,,,/CYVIVEX.SmartStudio;component/Modules/EnvironmentView/Resources/send.png"); } }

        [Export]
        public static CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<DeployACMCommandDefinition>(new KeyGesture(Key.F10));
    }
}
