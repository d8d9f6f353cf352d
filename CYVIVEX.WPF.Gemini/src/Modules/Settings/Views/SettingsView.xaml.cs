using System.Windows;
using System.Windows.Controls;
using CYVIVEX.WPF.Gemini.Modules.Settings.ViewModels;

namespace CYVIVEX.WPF.Gemini.Modules.Settings.Views
{
    /// <summary>
    /// The settings dialog: the pages on the left, the selected page's view beside them; OK applies
    /// the changes of every page, Cancel closes without applying.
    /// </summary>
    public partial class SettingsView : UserControl
    {
        public SettingsView()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            ((SettingsViewModel)DataContext).SaveChanges();
        }
    }
}
