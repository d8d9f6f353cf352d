/*
 * Declares the selected-object command that refreshes a graph element's connection context. It
 * gives the command's identifier, menu text and tooltip, and an icon taken from this assembly's
 * pack resources.
 */
using System;
using CYVIVEX.SmartModelling.UI.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Commands
{
    [SelectedObjectCommandDefinition]
    public class UpdateContextCommandDefinition : CYVIVEX.WPF.Gemini.Framework.Commands.CommandDefinition
    {
        public const string CommandName = "ApplicationGraph.UpdateContext";

        public override string Name => CommandName;
        public override string Text => "Update context (refresh connection info)";
        public override string ToolTip => "Update context";
        public override Uri IconSource => new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Validate.png");
    }
}
