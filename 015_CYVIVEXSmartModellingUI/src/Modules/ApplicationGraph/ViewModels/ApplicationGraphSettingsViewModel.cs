/*
 * Provides a settings page that is exported to MEF as an ISettingsEditor and is shown under the
 * path Application Editing with the name Appearance. Because the creation policy is NonShared, MEF
 * creates a separate instance for each import.
 */
using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Modules.Settings;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels
{
    [Export(typeof(ISettingsEditor))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class ApplicationGraphSettingsViewModel : ViewModelBase, ISettingsEditor
    {
        public void ApplyChanges()
        {
            // Writes the current ApplicationGraph settings values to storage.
            Properties.ApplicationGraph.Default.Save();
        }

        public string SettingsPageName
        {
            get { return "Appearance"; }
        }

        public string SettingsPagePath
        {
            get { return "Application Editing"; }
        }
    }
}
