/*
 * Describes the Remove command for the currently selected object, giving only its name, text,
 * tooltip and icon. It is marked with SelectedObjectCommandDefinition instead of CommandDefinition
 * and exports no keyboard shortcut. ToolBarDefinitions puts it first in the selected-element
 * group.
 */
using System;
using CYVIVEX.SmartModelling.UI.Commands;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.Worksheet
{
    /// <summary>
    /// Represents a Command used to remove the selected object from the Worksheet
    /// </summary>
    [SelectedObjectCommandDefinition]
    public class RemoveSelectedCommandDefinition : CommandDefinition
    {
        #region Constants

        /// <summary>
        /// The Command Name.
        /// </summary>
        public const string CommandName = nameof(Modules.Worksheet) + ".RemoveSelected";

        #endregion

        #region Properties

        /// <summary>
        /// Returns "Worksheet.RemoveSelected", since nameof keeps only the final segment of
        /// Modules.Worksheet.
        /// </summary>
        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Remove"; }
        }

        public override string ToolTip
        {
            get { return "Remove selected object from Worksheet"; }
        }

        public override Uri IconSource
        {
            // Each read builds a new pack URI to the Removable image under Images/ACM.
            get { return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/ACM/Removable.png"); }
        }
        #endregion
    }
}
