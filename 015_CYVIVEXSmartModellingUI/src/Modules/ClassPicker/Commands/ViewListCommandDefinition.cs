/*
 * Defines the toolbar command that switches the class picker to a flat list, with its identity
 * string, the short text and tooltip, and a list icon loaded from the UI assembly's resources.
 */
using System;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.ClassPicker.Commands
{
    [CommandDefinition]
    public class ViewListCommandDefinition : CommandDefinition
    {
        public const string CommandName = "ClassPicker.ViewList";

        public override string Name { get { return CommandName; } }

        public override string Text { get { return "List"; } }

        public override string ToolTip { get { return "List View"; } }

        public override Uri IconSource
        {
            get
            {
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/list.png");
            }
        }
     }
}
