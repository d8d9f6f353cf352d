/*
 * Holds the search dialog's criteria and turns each change into a search request for a background
 * SearchWorker. The text setters, key handlers and the inheritance-filter callback all go through
 * the Set methods. Each updates one criterion under _criteriaLock and calls TryPerformSearch,
 * which builds a SearchAudit snapshot only when free text is present and queues it on the worker.
 * Results come back through UpdateResultsList into the result picker. The view assigns the two
 * picker view models after construction, and OnClose stops the worker.
 */
using System;
using System.Collections.Generic;
using System.CodeDom;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using System.Linq.Expressions;
using System.Windows.Input;
using System.Windows.Controls;
using CYVIVEX.SmartModelling.UI.Events;

namespace CYVIVEX.SmartModelling.UI.Services.ObjectFinder
{
  public class SearchDialogViewModel : ExtendedPropertyChangedBase
  {
    public InheritanceFilterViewModel InheritanceFilterViewModel { get; set; }
    public ResultPickerViewModel ResultListViewModel { get; set; }
    
    #region -- Constructors -------------------------------------

    public SearchDialogViewModel(Type t, Source source, SMMetaClass inheritanceFilter, string searchCriteria, string namespaceFilter, ISearchResultReceiver resultReceiver)
    {
      worker = new SearchWorker(this);
      worker.Start();
      _listMode = true;
      _criteriaLock = new Object();

      _resultType = t;
      _source = source;
      // Wrapped even when inheritanceFilter is null, so _filterClass starts non-null until the
      // picker reports a selection.
      _filterClass = new PickerItemViewModel(inheritanceFilter, source);
      _namespaceFilter = namespaceFilter;
      // Setting the initial criteria here starts no search; the first search runs when a criterion
      // is changed.
      _freeTextSearchCriterion = searchCriteria;

      _resultReceiver = resultReceiver;
    }

    #endregion Constructors

    public void OnClose()
    {
      worker.Stop();
    }

    private SearchWorker worker;
    private Object _criteriaLock;
    private ISearchResultReceiver _resultReceiver;

    #region -- ListTreeView -------------------------------------

    private bool _listMode; // true = list mode ; false = tree mode
    
    public bool ListMode
    {
      get { return _listMode; }
      set { _listMode = value; Refresh(); }
    }

    public bool HierarchyMode
    {
      get { return !_listMode; }
      set { _listMode = !value; Refresh(); }
    }

    /// <summary>
    /// ListMode and HierarchyMode share one flag, so both are notified; the inheritance picker
    /// switches to its tree collection when list mode is off.
    /// </summary>
    private void Refresh()
    {
      NotifyOfPropertyChange(() => ListMode);
      NotifyOfPropertyChange(() => HierarchyMode);

      // Skipped until the view has assigned the picker, so a mode set before that is not applied
      // to it.
      if (InheritanceFilterViewModel != null) InheritanceFilterViewModel.ViewTree = !_listMode;
    }

    #endregion ListTreeView

    #region -- Search Criterion ---------------------------------

    private string _freeTextSearchCriterion;
    public string FreeTextSearchCriterion
    {
      get { return _freeTextSearchCriterion; }
      set { SetSearchCriterion(value); }
    }
    public void OnSearchCriterionKeyUp(object sender, KeyEventArgs e)
    {
      // Only Return commits the typed text; other keys leave the criterion unchanged.
      if (e.Key == Key.Return)
      {
        SetSearchCriterion((sender as TextBox).Text);
      }
    }

    #endregion Search Criterion

    #region -- Search Filters -----------------------------------

    private string _namespaceFilter;
    public string NamespaceFilter
    {
      get { return _namespaceFilter; }
      set { SetNamespaceFilter(value); }
    }
    public void OnNamespaceFilterKeyUp(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Return)
      {
        SetNamespaceFilter((sender as TextBox).Text);
      }
    }

    Source _source;

    public void OnInheritanceFilterChanged(PickerItemViewModel selected)
    {
      SetInheritanceFilter(selected);
    }

    private PickerItemViewModel _filterClass;
    #endregion Search Filters

    #region -- Search Routine -----------------------------------

    Type _resultType;
    
    protected void SetNamespaceFilter(string value)
    {
      lock (_criteriaLock)
      {
        _namespaceFilter = value;
        TryPerformSearch();
      }
    }

    protected void SetSearchCriterion(string value)
    {
      lock (_criteriaLock)
      {
        _freeTextSearchCriterion = value;
        TryPerformSearch();
      }
    }

    protected void SetInheritanceFilter(PickerItemViewModel value)
    {
      lock (_criteriaLock)
      {
        _filterClass = value;
        TryPerformSearch();
      }
    }

    /// <summary>
    /// Callers already hold _criteriaLock; taking it again here is allowed because Monitor locks
    /// are reentrant on the same thread.
    /// </summary>
    protected void TryPerformSearch()
    {
      SearchAudit searchAudit = null;
      lock (_criteriaLock)
      {
        // check if a search text is set
        if (!String.IsNullOrWhiteSpace(_freeTextSearchCriterion))
        {
          // An explicit source wins, and only UNKNOWN falls back to the filter class's source. For
          // example, UNKNOWN with a filter from source S searches S, and with no filter it stays
          // UNKNOWN.
          Source source = _source == Source.UNKNOWN ? (_filterClass != null ? _filterClass.Source : _source) : _source;
          searchAudit = new SearchAudit()
          {
            ResultType = _resultType,
            Criterion = _freeTextSearchCriterion,
            NamespaceFilter = _namespaceFilter,
            InheritanceBase = _filterClass,
            Source = source 
          };
        }
      }
      
      if (searchAudit != null)
      {
        worker.AddTask(searchAudit);
      }
    }

    public void UpdateResultsList(List<PickerItemViewModel> resultViewModels)
    {
      // Replaces the whole list rather than merging, so each call shows only the latest result
      // set.
      ResultListViewModel.PickerItems.Clear();
      ResultListViewModel.PickerItems.AddRange(resultViewModels);      
    }

    #endregion Search Routine
  }
}
