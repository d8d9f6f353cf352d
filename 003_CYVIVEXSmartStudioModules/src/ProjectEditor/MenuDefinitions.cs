/*
 * Exports three menu items through MEF into the shared project group, where each number is the
 * item's sort position and each item runs the command named by its type argument.
 */
using System.ComponentModel.Composition;
using CYVIVEX.SmartStudio.Modules.ProjectEditor.Commands;
using CYVIVEX.SmartModelling.UI.Modules;
using CYVIVEX.WPF.Gemini.Framework.Menus;

namespace CYVIVEX.SmartStudio.Modules.ProjectEditor
{
	public static class MenuDefinitions
	{
		/// <summary>
		/// Open Project takes position 3, so it sorts ahead of the two items below within that
		/// group.
		/// </summary>
		[Export]
		public static MenuItemDefinition OpenProjectMenuItem =
			new CommandMenuItemDefinition<OpenProjectCommandDefinition>(global::CYVIVEX.SmartModelling.UI.Modules.MenuDefinitions.SMMenuProjectGroup, 3);

		/// <summary>
		/// Close Project and Merge and release follow it at positions 4 and 5.
		/// </summary>
		[Export]
		public static MenuItemDefinition CloseProjectMenuItem =
			new CommandMenuItemDefinition<CloseProjectCommandDefinition>(global::CYVIVEX.SmartModelling.UI.Modules.MenuDefinitions.SMMenuProjectGroup, 4);

		[Export]
		public static MenuItemDefinition MergeAndReleaseMenuItem =
			new CommandMenuItemDefinition<MergeAndReleaseCommandDefinition>(global::CYVIVEX.SmartModelling.UI.Modules.MenuDefinitions.SMMenuProjectGroup, 5);

	}
}
