/*
 * Code-behind for the graph settings view; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.Views
{
    /// <summary>
    /// Interaction logic for GraphSettingsView.xaml
    /// </summary>
    public partial class GraphSettingsView : UserControl
    {
        public GraphSettingsView()
        {
            InitializeComponent();
        }
    }
}
