/*
 * Defines the toolbar command that switches the class picker to a hierarchy of classes, with its
 * identity string, the short text and tooltip, and an arrange icon loaded from the UI assembly's
 * resources.
 */
using System;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.ClassPicker.Commands
{
    [CommandDefinition]
    public class ViewTreeCommandDefinition : CommandDefinition
    {
        public const string CommandName = "ClassPicker.ViewTree";

        public override string Name { get { return CommandName; } }

        public override string Text { get { return "Hierarchy"; } }

        public override string ToolTip { get { return "Hierarchical View"; } }

        public override Uri IconSource
        {
            get
            {
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Arrange.png");
            }
        }
    }
}
