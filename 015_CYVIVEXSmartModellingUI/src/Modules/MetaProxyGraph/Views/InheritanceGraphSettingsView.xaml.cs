/*
 * Code-behind for the graph settings user control; its constructor only loads the XAML markup.
 */
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.Views
{
    public partial class MetaProxyGraphSettingsView : UserControl
    {
        public MetaProxyGraphSettingsView()
        {
            this.InitializeComponent();
        }
    }
}
