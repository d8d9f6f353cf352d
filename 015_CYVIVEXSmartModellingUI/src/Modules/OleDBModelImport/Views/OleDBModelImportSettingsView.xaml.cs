/*
 * Code-behind for the settings view; its constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Views
{
    /// <summary>
    /// Interaktionslogik für OleDBModelImportSettingsView.xaml
    /// </summary>
    public partial class OleDBModelImportSettingsView : UserControl
    {
        public OleDBModelImportSettingsView()
        {
            InitializeComponent();
        }
    }
}
