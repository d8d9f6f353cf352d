/*
 * Code-behind for a designer: the constructor builds the XAML-defined UI, and the click handler
 * button1_Click shows a message box reading "Test".
 */
using System.Windows;
using System.Windows.Controls;
using System.Activities.Presentation;

namespace CYVIVEX.WorkflowBase.Designers {
    /// <summary>
    /// Interaction logic for CYVIVEXStartWorkflowActivityDesigner.xaml
    /// </summary>
    public partial class CYVIVEXStartWorkflowActivityDesigner {
        public CYVIVEXStartWorkflowActivityDesigner() {
            InitializeComponent();
        }

        private void button1_Click(object sender, RoutedEventArgs e) {
            MessageBox.Show("Test");
        }
    }
}
