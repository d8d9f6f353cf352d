/*
 * Code-behind for the New Objects settings page. The constructor only loads the XAML layout, and
 * the view has no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.SmartModelling.UI.Services;

using CYVIVEX.SmartStudio.Modules.ProjectView.ViewModels;

namespace CYVIVEX.SmartStudio.Modules.ProjectView.Views
{
    /// <summary>
    /// Interaction logic for NewObjectsSettingsView.xaml
    /// </summary>
    public partial class NewObjectsSettingsView : UserControl
    {


        public NewObjectsSettingsView()
        {
            InitializeComponent();
        }
    }

}
