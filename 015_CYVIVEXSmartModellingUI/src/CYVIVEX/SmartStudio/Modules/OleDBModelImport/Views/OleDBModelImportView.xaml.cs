/*
 * Code-behind for a WPF user control whose constructor only calls InitializeComponent, which loads
 * the control's XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace CYVIVEX.SmartStudio.Modules.OleDBModelImport.Views
{
    /// <summary>
    /// Interaction logic for OleDBModelImportView.xaml
    /// </summary>
    public partial class OleDBModelImportView : UserControl
    {
        public OleDBModelImportView()
        {
            InitializeComponent();
        }
    }
}
