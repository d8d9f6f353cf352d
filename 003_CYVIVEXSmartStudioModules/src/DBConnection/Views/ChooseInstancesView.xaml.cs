using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CYVIVEX.SmartStudio.Modules.DBConnection.ViewModels;

namespace CYVIVEX.SmartStudio.Modules.DBConnection.Views
{
    /// <summary>
    /// The list allows several selected candidates when the view model asks for several; OK hands the
    /// selected ones to the view model.
    /// </summary>
    public partial class ChooseInstancesView : Window
    {
        ChooseInstancesViewModel ViewModel
        {
            get { return (ChooseInstancesViewModel)DataContext; }
        }

        public ChooseInstancesView()
        {
            InitializeComponent();
            DataContextChanged += (s, e) => CandidateList.SelectionMode = ViewModel.IsMultiple ? SelectionMode.Extended : SelectionMode.Single;
        }

        void OkButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.Selections.AddRange(CandidateList.SelectedItems.Cast<object>());
            DialogResult = true;
        }
    }
}
