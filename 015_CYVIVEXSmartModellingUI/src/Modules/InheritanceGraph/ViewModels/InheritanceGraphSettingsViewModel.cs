/*
 * Settings page, exported through MEF as an ISettingsEditor, for inheritance graph appearance.
 * NonShared gives each import its own instance. Its property reads and writes the InheritanceGraph
 * application settings directly, so edits live only in memory until ApplyChanges saves them. The
 * page sits as "Appearance" under "Inheritance Editing".
 */
using CYVIVEX.WPF.Gemini.Modules.Settings;
using CYVIVEX.SmartModelling.UI.Properties;
using CYVIVEX.SmartModelling.UI.Services;
using System.ComponentModel.Composition;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels
{
    [Export(typeof(ISettingsEditor))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class InheritanceGraphSettingsViewModel : CYVIVEX.SmartModelling.UI.ViewModel.ViewModelBase, ISettingsEditor
    {
        /// <summary>
        /// How far left of their classes auto-arrange puts the classifications.
        /// </summary>
        public double ClassificationOffset
        {
            get { return CYVIVEX.SmartModelling.UI.Properties.InheritanceGraph.Default.ClassificationOffset; }
            set { CYVIVEX.SmartModelling.UI.Properties.InheritanceGraph.Default.ClassificationOffset = value; }
        }

        #region ISettingsEditor Members

        public void ApplyChanges()
        {
            // Persists every pending change to the InheritanceGraph settings, including any made
            // outside this page.
            CYVIVEX.SmartModelling.UI.Properties.InheritanceGraph.Default.Save();
        }

        public string SettingsPageName
        {
            get { return "Appearance"; }
        }

        public string SettingsPagePath
        {
            get { return "Inheritance Editing"; }
        }

        #endregion
    }
}
