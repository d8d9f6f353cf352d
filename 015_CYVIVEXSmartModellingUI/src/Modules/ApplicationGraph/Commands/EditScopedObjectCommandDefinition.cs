/*
 * Declares the selected-object command that offers to edit the scoped object in a new inheritance
 * graph. It gives the command's identifier, menu text and tooltip, and an icon loaded from this
 * assembly's pack resources.
 */
using System;
using CYVIVEX.SmartModelling.UI.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Commands
{
    [SelectedObjectCommandDefinition]
    public class EditScopedObjectCommandDefinition : CYVIVEX.WPF.Gemini.Framework.Commands.CommandDefinition
    {
        public const string CommandName = "ApplicationGraph.EditScopedObject";

        public override string Name => CommandName;
        public override string Text => "Edit scoped object in a new Inheritance Graph";
        public override string ToolTip => "Edit scoped object";
        public override Uri IconSource => new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Tag.png");
    }
}
