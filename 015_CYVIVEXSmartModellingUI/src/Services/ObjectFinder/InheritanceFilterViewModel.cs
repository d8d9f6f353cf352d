/*
 * Supplies the inheritance-filter class picker in the search dialog with its own copies of the
 * service's meta-classes, held both as a flat list and as a tree of roots. Loading starts from the
 * constructor and runs asynchronously, so both collections start empty. Once both are filled, the
 * view is told to re-read SourceCollection.
 */
using System;
using System.Collections.Generic;
using System.CodeDom;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.ClassPicker.ViewModels;
using System.Linq.Expressions;
using CYVIVEX.SmartModelling.UI.Events;
using CYVIVEX.SmartModelling;
using CYVIVEX.SmartModelling.DataExchange;

namespace CYVIVEX.SmartModelling.UI.Services.ObjectFinder
{
  public class InheritanceFilterViewModel : ClassPickerViewModel
  {
    private BindableCollection<PickerItemViewModel> _listCollection;
    
    private BindableCollection<PickerItemViewModel> _treeCollection;

    /// <summary>
    /// Chosen on each read from ViewTree, which SearchDialogViewModel sets when the list/hierarchy
    /// mode changes.
    /// </summary>
    protected override System.Collections.IEnumerable SourceCollection
    {
      get { return ViewTree ? _treeCollection : _listCollection; }
    }

    public InheritanceFilterViewModel() : base(null, null)
    {
      _listCollection = new BindableCollection<PickerItemViewModel>();
      _treeCollection = new BindableCollection<PickerItemViewModel>();
      // Not awaited: the constructor returns before loading finishes.
      LoadObjectItems();
    }

    private async Task LoadObjectItems()
    {
      await SmartModelerObjectService.RefreshMetaClasses();
      await SmartModelerObjectService.RefreshMetaClassRoots();

      BindableCollection<PickerItemViewModel> originalListCollection = SmartModelerObjectService.MetaClasses;
      foreach (PickerItemViewModel item in originalListCollection)
      {
        // Each entry gets a new item around a shallow clone of its model, so selection in this
        // picker is kept on separate item objects.
        PickerItemViewModel copy = new PickerItemViewModel(item.SmartModel.ShallowClone(), item.Source);
        _listCollection.Add(copy);
      }

      BindableCollection<PickerItemViewModel> originalTreeCollection = SmartModelerObjectService.MetaClassRoots;
      foreach (PickerItemViewModel item in originalTreeCollection)
      {
        PickerItemViewModel copy = new PickerItemViewModel(item.SmartModel.ShallowClone(), item.Source);
        _treeCollection.Add(copy);
      }

      NotifyOfPropertyChange(() => SourceCollection);
    }
  }
}
