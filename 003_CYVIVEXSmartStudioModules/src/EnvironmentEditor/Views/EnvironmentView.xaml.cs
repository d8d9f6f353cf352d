/*
 * Code-behind for the environment view that only loads its XAML; ViewModel casts DataContext to
 * EnvironmentViewModel, so binding any other object type throws InvalidCastException when it is
 * read.
 */
using System.Windows;
using System.Windows.Controls;
using CYVIVEX.SmartStudio.Modules.EnvironmentEditor.ViewModels;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentEditor.Views
{
    /// <summary>
    /// Logique d'interaction pour EnvironmentView.xaml
    /// </summary>
    public partial class EnvironmentView : UserControl
    {
        private EnvironmentViewModel ViewModel
        {
            get
            {
                return ((EnvironmentViewModel)this.DataContext);
            }
        }

        public EnvironmentView()
        {
            this.InitializeComponent();
        }
    }
}
