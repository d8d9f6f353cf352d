/*
 * Code-behind for the behavior browser settings view; its constructor only builds the XAML-defined
 * content through InitializeComponent.
 */
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Modules.BehaviorBrowser.Views
{
    /// <summary>
    /// Interaction logic for BehaviorBrowserSettingsView.xaml
    /// </summary>
    public partial class BehaviorBrowserSettingsView : UserControl
    {
        public BehaviorBrowserSettingsView()
        {
            InitializeComponent();
        }
    }
}
