/*
 * Describes the command that opens the class picker tool: the identity string returned as its
 * Name, the text and tooltip shown for it, and a meta class icon loaded as a WPF pack URI resource
 * from the UI assembly.
 */
using System;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.ClassPicker.Commands
{
    [CommandDefinition]
    public class OpenClassPickerCommandDefinition : CommandDefinition
    {
        /// <summary>
        /// Name returns this constant, so the string is the key that identifies the command.
        /// </summary>
        public const string CommandName = "Tools.OpenClassPicker";

        public override string Name { get { return CommandName; } }

        public override string Text { get { return "Class Picker"; } }

        public override string ToolTip { get { return "Class Picker"; } }

        public override Uri IconSource
        {
            get
            {
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/MetaClass.png");
            }
        }
    }
}
