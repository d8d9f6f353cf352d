/*
 * Code-behind for the designer that AddSearchCriterion names in its Designer attribute; its only
 * logic is the constructor, which builds the XAML-defined UI.
 */
using System.Windows;
using System.Windows.Controls;
using System.Activities.Presentation;
using System.CodeDom;
using CYVIVEX.WorkflowBase.Activities;

namespace CYVIVEX.WorkflowBase.Designers {
    /// <summary>
    /// Interaction logic for CYVIVEXDefaultActivityDesigner.xaml
    /// </summary>
    public partial class CYVIVEXDefaultActivityDesigner {
        public CYVIVEXDefaultActivityDesigner() {
            InitializeComponent();
        }
    }
}
