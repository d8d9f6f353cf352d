/*
 * Code-behind for a designer whose only logic is the constructor, which calls InitializeComponent
 * to build the XAML-defined UI.
 */
using System.Windows;
using System.Windows.Controls;
using System.Activities.Presentation;

namespace CYVIVEX.WorkflowBase.Designers {
    /// <summary>
    /// Interaction logic for CYVIVEXSaveActivityDesigner.xaml
    /// </summary>
    public partial class CYVIVEXSaveActivityDesigner {
        public CYVIVEXSaveActivityDesigner() {
            InitializeComponent();
        }
    }
}
