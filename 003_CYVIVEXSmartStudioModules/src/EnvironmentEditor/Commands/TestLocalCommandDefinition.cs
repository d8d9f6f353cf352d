/*
 * Describes the local-test shell command by name, text, tooltip and pack-URI icon, and exports an
 * F12 shortcut for it through MEF.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;

using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;

using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.Commands;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentEditor.Commands
{
    [CommandDefinition]
    public class TestLocalCommandDefinition : CommandDefinition
    {
        public const string CommandName = "Environment.TestLocal";
        public override string Name { get { return CommandName; } }
        public override string Text { get { return "Test local"; } }
        public override string ToolTip { get { return "Test local"; } }
        public override Uri IconSource { get { return new Uri("pack://application:,,,/CYVIVEX.SmartStudio;component/Modules/EnvironmentView/Resources/localservice.png"); } }

        /// <summary>
        /// Its toolbar and menu entries sit first in the quick groups of MenuDefinitions, ahead of
        /// quick publish, so the command is reachable by key, by toolbar and by menu.
        /// </summary>
        [Export]
        public static CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<TestLocalCommandDefinition>(new KeyGesture(Key.F12));
    }
}
