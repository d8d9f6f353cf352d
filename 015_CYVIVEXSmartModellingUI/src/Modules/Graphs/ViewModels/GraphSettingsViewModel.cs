/*
 * Settings page for graph editing, listed under the Graph Editing path as Appearance. The
 * NonShared policy gives every import its own instance.
 */
using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Modules.Settings;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels
{
    /// <summary>
    /// ViewModel for the graph settings
    /// </summary>
    [Export(typeof(ISettingsEditor))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class GraphSettingsViewModel : ViewModelBase, ISettingsEditor
    {
        /// <summary>
        /// Writes the current Graphs application settings to storage; no validation or reload
        /// happens here.
        /// </summary>
        public void ApplyChanges()
	    {
            Properties.Graphs.Default.Save();
	    }

		public string SettingsPageName => "Appearance";

		public string SettingsPagePath => "Graph Editing";
	}
}
