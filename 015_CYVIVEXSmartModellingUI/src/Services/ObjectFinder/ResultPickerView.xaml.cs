/*
 * Code-behind for the search result list; when the control or any of its children gains focus, it
 * asks its view model to refresh the view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace CYVIVEX.SmartModelling.UI.Services.ObjectFinder
{
  public partial class ResultPickerView : UserControl
  {
    public ResultPickerView()
    {
      InitializeComponent();
    }

    private ResultPickerViewModel ViewModel { get { return (ResultPickerViewModel)DataContext; } }

    private void UserControl_GotFocus(object sender, RoutedEventArgs e)
    {
      if (ViewModel != null) ViewModel.RefreshView();
    }
  }
}
