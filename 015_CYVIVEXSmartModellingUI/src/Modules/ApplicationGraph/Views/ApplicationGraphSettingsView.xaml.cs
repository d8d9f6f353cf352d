/*
 * Code-behind for the graph settings view, which only loads its XAML.
 */
using CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor.Controls;
using System.Windows;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Views
{
    /// <summary>
    /// Interaction logic for ApplicationGraphSettingsView.xaml
    /// </summary>
    public partial class ApplicationGraphSettingsView
    {
        public ApplicationGraphSettingsView()
        {
            InitializeComponent();
        }
    }
}
