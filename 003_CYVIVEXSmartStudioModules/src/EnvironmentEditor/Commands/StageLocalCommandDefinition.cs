/*
 * Declares the "Stage local" shell command: its identifier, text, tooltip and icon, plus an F7
 * shortcut. The class defines no behavior. The exported static shortcut is gathered by MEF
 * composition, binding F7 to this definition in shell scope, next to the F5 assemble and F6
 * syntax-check commands.
 */
using System;
using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using System.Windows.Input;
using CYVIVEX.WPF.Gemini.Framework.Menus;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;
using CYVIVEX.WPF.Gemini.Framework.Actions;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentEditor.Commands
{
    [CommandDefinition]
    public class StageLocalCommandDefinition : CommandDefinition
    {
        /// <summary>
        /// Name returns this constant, so it is the command's identity; renaming the string changes
        /// how the command is found.
        /// </summary>
        public const string CommandName = "Environment.Code.StageLocal";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Stage local"; }
        }

        public override string ToolTip
        {
            get { return "Stage local"; }
        }

        /// <summary>
        /// The pack URI resolves inside the CYVIVEX.SmartStudio assembly, so the image must stay
        /// built as a resource at this path.
        /// </summary>
        public override Uri IconSource
        {
            get
            {
                return new Uri("pack://application:,,,/CYVIVEX.SmartStudio;component/Modules/EnvironmentView/Resources/test.png");
            }
        }

        /// <summary>
        /// Exported as a static field so composition finds the shortcut without an instance; the
        /// type argument ties F7 to this definition.
        /// </summary>
        [Export]
        public static CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<StageLocalCommandDefinition>(
            new KeyGesture(Key.F7, ModifierKeys.None), KeyboardScope.Shell);
    }
}
