/*
 * Exports one toolbar item that puts the edit-scoped-object command into the worksheet module's
 * selected-element toolbar group.
 */
using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Commands;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet;
using CYVIVEX.WPF.Gemini.Framework.ToolBars;

namespace CYVIVEX.SmartStudio.Modules.ApplicationGraph
{
    static class ToolBarDefinitions
    {
        /// <summary>
        /// The value 10 is the item's sort order within that group, and Export lets MEF discover
        /// this static field.
        /// </summary>
        [Export]
        public static ToolBarItemDefinition EditScopedObjectToolBarItem = new CommandToolBarItemDefinition<EditScopedObjectCommandDefinition>(CYVIVEX.SmartModelling.UI.Modules.Worksheet.ToolBarDefinitions.SelectedElementToolBarGroup, 10);

    }
}
