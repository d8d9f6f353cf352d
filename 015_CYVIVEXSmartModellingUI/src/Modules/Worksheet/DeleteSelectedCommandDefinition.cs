/*
 * Defines the presentation data for the Worksheet.DeleteSelected command: its name, "Delete" text,
 * a tooltip about removing the selected object from the project, and a trash icon. The class holds
 * no behavior of its own.
 */
using System;

using CYVIVEX.SmartModelling.UI.Commands;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;

namespace CYVIVEX.SmartModelling.UI.Modules.Worksheet
{
    [SelectedObjectCommandDefinition]
    public class DeleteSelectedCommandDefinition : CommandDefinition
    {
        /// <summary>
        /// Name returns this constant, so it is the identifier the command is known by.
        /// </summary>
        public const string CommandName = "Worksheet.DeleteSelected";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Delete"; }
        }

        public override string ToolTip
        {
            get { return "Delete selected object from Project"; }
        }

        public override Uri IconSource
        {
            get
            {
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Trash.png", UriKind.Absolute);
            }
        }
    }
}
