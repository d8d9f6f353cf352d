/*
 * Describes the command that opens the instance picker tool: the identity string returned as its
 * Name, the text and tooltip shown for it, and a content icon loaded as a WPF pack URI resource
 * from the UI assembly.
 */
using System;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.InstancePicker.Commands
{
    [CommandDefinition]
    public class OpenInstancePickerCommandDefinition : CommandDefinition
    {
        public const string CommandName = "Tools.OpenInstancePicker";

        public override string Name { get { return CommandName; } }

        public override string Text { get { return "Instance Picker"; } }

        public override string ToolTip { get { return "Instance Picker"; } }

        public override Uri IconSource
        {
            get
            {
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/Content.png");
            }
        }
    }
}
