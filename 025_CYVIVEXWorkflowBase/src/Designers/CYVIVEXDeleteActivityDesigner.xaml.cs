using System.Windows;
using System.Windows.Controls;
using System.Activities.Presentation;

namespace CYVIVEX.WorkflowBase.Designers {
    /// <summary>
    /// Interaction logic for CYVIVEXDeleteActivityDesigner.xaml
    /// </summary>
    public partial class CYVIVEXDeleteActivityDesigner : ActivityDesigner {
    }
}
