/*
 * Provides a settings page that the settings dialog finds through MEF as an ISettingsEditor. Each
 * import gets a new instance. The page is shown as "Appearance" under the "MetaProxy Editing"
 * path.
 */
#region References

using System.ComponentModel.Composition;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Modules.Settings;
using CYVIVEX.SmartModelling.UI.ViewModel;

#endregion // References

namespace CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.ViewModels
{
    /// <summary>
    /// Represents the appearance settings page for meta proxy editing.
    /// </summary>
    [Export(typeof(ISettingsEditor))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class MetaProxyGraphSettingsViewModel : ViewModelBase, ISettingsEditor
    {
        public void ApplyChanges()
        {
            // Applying changes saves the InheritanceGraph default settings object.
            CYVIVEX.SmartModelling.UI.Properties.InheritanceGraph.Default.Save();
        }

        public string SettingsPageName
        {
            get { return "Appearance"; }
        }

        public string SettingsPagePath
        {
            get { return "MetaProxy Editing"; }
        }
    }
}
