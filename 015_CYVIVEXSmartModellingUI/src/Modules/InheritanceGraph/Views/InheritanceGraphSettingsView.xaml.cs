/*
 * Code-behind for the inheritance graph settings view; the constructor only loads the content
 * defined in XAML.
 */
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.Views
{
    /// <summary>
    /// Interaktionslogik für InheritanceGraphSettingsView.xaml
    /// </summary>
    public partial class InheritanceGraphSettingsView : UserControl
    {
        public InheritanceGraphSettingsView()
        {
            InitializeComponent();
        }
    }
}
