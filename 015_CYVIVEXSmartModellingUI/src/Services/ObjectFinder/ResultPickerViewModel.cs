/*
 * Backs the search result list: a picker whose only source is one bindable collection, which
 * SearchDialogViewModel clears and refills for each set of results.
 */
using System.Collections.Generic;
using System.CodeDom;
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
  public class ResultPickerViewModel : PickerBaseViewModel
  {
    private BindableCollection<PickerItemViewModel> _listCollection;
    public BindableCollection<PickerItemViewModel> PickerItems
    {
      // Created on first access, so PickerItems is never null and the same instance is kept
      // afterwards.
      get { return _listCollection ?? (_listCollection = new BindableCollection<PickerItemViewModel>()); }
    }

    protected override System.Collections.IEnumerable SourceCollection
    {
      get { return PickerItems; }
    }

    public ResultPickerViewModel() : base(null, null) {}
  }
}
