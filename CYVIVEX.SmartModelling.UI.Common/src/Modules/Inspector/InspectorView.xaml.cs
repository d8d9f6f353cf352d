using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.Inspector
{
    /// <summary>
    /// The inspector panel: a row per editor of the selected object, its name beside the editor's view.
    /// </summary>
    public partial class InspectorView : UserControl
    {
        public InspectorView()
        {
            InitializeComponent();
        }
    }
}
