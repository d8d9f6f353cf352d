using System.Windows.Controls;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentEditor.Views
{
    /// <summary>
    /// Logique d'interaction pour EnvironmentSettingsView.xaml
    /// </summary>
    public partial class EnvironmentSettingsView : UserControl
    {
        /// <summary>
        /// This view has no logic beyond loading its XAML.
        /// </summary>
        public EnvironmentSettingsView()
        {
            this.InitializeComponent();
        }
    }
}
