using System.Windows;

namespace CYVIVEX.SmartStudio.Modules.DBConnection.Views
{
    /// <summary>
    /// OK confirms the chosen versions; Cancel (or closing) adapts nothing.
    /// </summary>
    public partial class DatabaseUpgradeView : Window
    {
        public DatabaseUpgradeView()
        {
            InitializeComponent();
        }

        void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
