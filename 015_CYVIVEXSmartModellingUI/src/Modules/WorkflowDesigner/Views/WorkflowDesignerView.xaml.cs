/*
 * Code-behind of the workflow designer view; it only loads its XAML.
 */
namespace CYVIVEX.SmartModelling.UI.Modules.WorkflowDesigner.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for WorkflowDesignerView.xaml
    /// </summary>
    public partial class WorkflowDesignerView : UserControl
    {
        public WorkflowDesignerView()
        {
            InitializeComponent();
        }
    }
}
