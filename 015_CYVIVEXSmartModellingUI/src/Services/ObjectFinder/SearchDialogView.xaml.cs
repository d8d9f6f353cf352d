/*
 * Builds the search dialog window. It creates the inheritance-filter picker and the result picker,
 * sets each as the data context of its control, and hands both to the dialog view model. From then
 * on, changes to the filter picker's selection are forwarded to that view model, which starts a
 * new search.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using CYVIVEX.SmartModelling.UI.Events;
using CYVIVEX.SmartModelling.UI.Modules.ClassPicker.Views;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.Common.Models;

namespace CYVIVEX.SmartModelling.UI.Services.ObjectFinder
{
  public partial class SearchDialogView : Window
  {
    public SearchDialogView(Type t, Source source, SMMetaClass inheritanceFilter, string searchCriteria, string namespaceFilter, ISearchResultReceiver resultReceiver)
    {
      InitializeComponent();

      InheritanceFilterViewModel inheritancePicker = new InheritanceFilterViewModel();
      InheritancePicker.DataContext = inheritancePicker;

      ResultPickerViewModel resultPicker = new ResultPickerViewModel();
      ResultPicker.DataContext = resultPicker;

      SearchDialogViewModel vm = new SearchDialogViewModel(t, source, inheritanceFilter, searchCriteria, namespaceFilter, resultReceiver);
      DataContext = vm;
      vm.InheritanceFilterViewModel = inheritancePicker;
      vm.ResultListViewModel = resultPicker;
      
      inheritancePicker.PropertyChanged += OnPropertyChanged;
    }

    public void OnPropertyChanged(object sender, PropertyChangedEventArgs ea)
    {
      // Only a selection change matters; other notifications from the picker, such as its
      // SourceCollection refresh after loading, are ignored.
      if (ea.PropertyName == "SelectedObject")
      {
        PickerItemViewModel selectedInheritance = ((InheritanceFilterViewModel)sender).SelectedObject;
        (DataContext as SearchDialogViewModel).OnInheritanceFilterChanged(selectedInheritance);        
      }
    }
  }
}
