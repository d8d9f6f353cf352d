using System.Windows;

namespace CYVIVEX.SmartStudio.Modules.DBConnection.Views
{
    /// <summary>
    /// Export starts the chosen exports (the dialog result is true); Cancel starts none.
    /// </summary>
    public partial class DBExportWizardView : Window
    {
        public DBExportWizardView()
        {
            InitializeComponent();
        }

        void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
