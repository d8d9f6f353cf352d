/*
 * A command definition with a fixed name, menu text, tooltip and relation icon. The handler that
 * runs it is a separate class.
 */
using System;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.Commands
{
    /// <summary>
    /// Opens a relation instance graph; its icon marks relation instance worksheets.
    /// </summary>
    [CommandDefinition]
    public class OpenRelationInstanceGraphCommandDefinition : CommandDefinition
    {
        /// <summary>
        /// The Name override returns this constant, so other code can use the same name without an
        /// instance.
        /// </summary>
        public const string CommandName = "File.OpenRelationInstanceGraph";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Relation Instance Graph"; }
        }

        public override string ToolTip
        {
            get { return "Opens a graph of instances and the relations between them"; }
        }

        public override Uri IconSource
        {
            // Each read builds a new Uri to the relation icon in the UI assembly's resources.
            get { return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/Relation.png"); }
        }
    }
}
