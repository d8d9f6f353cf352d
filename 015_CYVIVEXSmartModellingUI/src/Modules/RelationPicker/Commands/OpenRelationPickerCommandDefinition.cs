/*
 * Describes the command that opens the relation picker tool: the identity string returned as its
 * Name, the text and tooltip shown for it, and a relation icon loaded as a WPF pack URI resource
 * from the UI assembly.
 */
using System;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.RelationPicker.Commands
{
    [CommandDefinition]
    public class OpenRelationPickerCommandDefinition : CommandDefinition
    {
        public const string CommandName = "Tools.OpenRelationPicker";

        public override string Name { get { return CommandName; } }

        public override string Text { get { return "Relation Picker"; } }

        public override string ToolTip { get { return "Relation Picker"; } }

        public override Uri IconSource
        {
            get
            {
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/Relation.png");
            }
        }
    }
}
