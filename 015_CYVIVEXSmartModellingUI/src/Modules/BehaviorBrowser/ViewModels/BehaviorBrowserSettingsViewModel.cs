/*
 * Provides the Behavior Editing settings page as a settings editor that MEF discovers, with a new
 * instance for each import. UseRoslyn reads and writes the shared BehaviorBrowser.Default settings
 * object directly, and ApplyChanges persists them by calling Save.
 */
namespace CYVIVEX.SmartModelling.UI.Modules.BehaviorBrowser.ViewModels
{
    using CYVIVEX.SmartModelling.UI.Properties;
    using CYVIVEX.SmartModelling.UI.ViewModel;
    using System.ComponentModel.Composition;
    using System.Windows.Controls;
    using CYVIVEX.WPF.Gemini.Modules.Settings;

    [Export(typeof(ISettingsEditor))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class BehaviorBrowserSettingsViewModel : ViewModelBase, ISettingsEditor
    {
        public void ApplyChanges()
        {
            BehaviorBrowser.Default.Save();
        }

        public string SettingsPageName
        {
            get { return "Coding"; }
        }

        public string SettingsPagePath
        {
            get { return "Behavior Editing"; }
        }

        public bool UseRoslyn
        {
            get { return BehaviorBrowser.Default.UseRoslyn; }
            set
            {
                // The value changes in memory right away, so other readers of Default see it
                // before ApplyChanges saves it.
                BehaviorBrowser.Default.UseRoslyn = value;
                NotifyOfPropertyChange(() => this.UseRoslyn);
            }
        }
    }
}
