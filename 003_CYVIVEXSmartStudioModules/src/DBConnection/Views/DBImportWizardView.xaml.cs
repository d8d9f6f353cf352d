using System.Windows;

namespace CYVIVEX.SmartStudio.Modules.DBConnection.Views
{
    /// <summary>
    /// Import starts the chosen imports (the dialog result is true); Cancel starts none.
    /// </summary>
    public partial class DBImportWizardView : Window
    {
        public DBImportWizardView()
        {
            InitializeComponent();
        }

        void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
