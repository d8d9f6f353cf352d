using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Components;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Menu;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Framework;

namespace CYVIVEX.SmartModelling.UI.Modules.Pickers
{
    /// <summary>
    /// Base of the picker tool panels: a filtered, sorted and groupable view over the picker's
    /// source collection of PickerItemViewModels. Selecting an item makes it the studio's selected
    /// object (unless SetGlobalSelectedObject is false); the default command (double click) is
    /// the picker's own. A picker that follows the selection keeps the selected model as its
    /// Context and then lists only what belongs to it.
    /// </summary>
    public abstract class PickerBaseViewModel : Tool, IGroupable, IFilterable, IHasContextMenu
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ISmartModelCommand[] _externalCommands;
        private ICollectionView _itemsView;
        private PickerItemViewModel _selectedObject;
        private string _filter;
        private ISmartModelViewModel _context;
        private List<GroupablePropertyViewModel> _groupedProperties = new List<GroupablePropertyViewModel>();
        private BindableCollection<ContextMenuViewModel> _commandList;

        /// <summary>
        /// Pickers made without an event aggregator take the studio's (set by the host).
        /// </summary>
        protected PickerBaseViewModel()
            : this(SmartModelerUIService.EventAggregator, null)
        {
        }

        /// <summary>
        /// The picker receives the studio's events (IHandle) when an event aggregator is given.
        /// </summary>
        protected PickerBaseViewModel(IEventAggregator eventAggregator, ISmartModelCommand[] externalCommands = null)
        {
            _eventAggregator = eventAggregator;
            _externalCommands = externalCommands;
            _eventAggregator?.Subscribe(this);
        }

        /// <summary>
        /// The items the picker lists.
        /// </summary>
        protected abstract IEnumerable SourceCollection { get; }

        /// <summary>
        /// The view the picker's list is bound to; built from SourceCollection on first use and
        /// again by UpdateSource.
        /// </summary>
        public ICollectionView ItemsView
        {
            get
            {
                if (_itemsView == null)
                    UpdateSource();
                return _itemsView;
            }
        }

        /// <summary>
        /// Builds the view over the current SourceCollection.
        /// </summary>
        public void UpdateSource()
        {
            var source = SourceCollection ?? new List<PickerItemViewModel>();
            // A view of its own, so two pickers over one service collection keep their own filter,
            // sorting and grouping.
            var view = new CollectionViewSource { Source = source }.View;
            view.Filter = FilterItem;
            OnCollectionViewInitialized(view);
            _itemsView = view;
            NotifyOfPropertyChange(() => ItemsView);
        }

        /// <summary>
        /// Lets a picker add its sort order; the base applies the chosen grouping.
        /// </summary>
        protected virtual void OnCollectionViewInitialized(ICollectionView view)
        {
            ApplyGrouping(view);
        }

        private void ApplyGrouping(ICollectionView view)
        {
            if (view == null || !view.CanGroup)
                return;
            view.GroupDescriptions.Clear();
            foreach (var property in GroupedProperties)
                view.GroupDescriptions.Add(property.ToGroupDescription());
        }

        /// <summary>
        /// Re-applies filter and sorting to the view (e.g. after the listed models changed), and
        /// updates the context first when a selection change asked for it.
        /// </summary>
        public void RefreshView()
        {
            if (NeedsViewRefresh)
                RefreshContext();
            else
                _itemsView?.Refresh();
        }

        #region Selection and default command

        public PickerItemViewModel SelectedObject
        {
            get { return _selectedObject; }
            set
            {
                _selectedObject = value;
                NotifyOfPropertyChange(() => SelectedObject);
                if (SetGlobalSelectedObject && value != null)
                    SmartModelerUIService.SelectedObject = value;
            }
        }

        /// <summary>
        /// Whether picking an item here also makes it the studio's selected object (shown in the
        /// inspector).
        /// </summary>
        public virtual bool SetGlobalSelectedObject
        {
            get { return true; }
        }

        public bool CanExecuteDefaultCommand()
        {
            return SelectedObject != null && SelectedObject.SmartModel != null;
        }

        /// <summary>
        /// The picker's action on an item (double click); the base does nothing.
        /// </summary>
        public virtual void ExecuteDefaultCommand()
        {
        }

        #endregion

        #region Context

        /// <summary>
        /// The selected model the picker lists items for (e.g. the relations of a meta class);
        /// null lists everything.
        /// </summary>
        public ISmartModelViewModel Context
        {
            get { return _context; }
            set
            {
                _context = value;
                NotifyOfPropertyChange(() => Context);
                NotifyOfPropertyChange(() => Title);
            }
        }

        /// <summary>
        /// The display name followed by the context's name, e.g. "Relations for Pump".
        /// </summary>
        public string Title
        {
            get { return Context != null ? DisplayName + " " + Context.DisplayText : DisplayName; }
        }

        /// <summary>
        /// Set when the selection changed while the picker was not shown; RefreshView then
        /// updates the context.
        /// </summary>
        public bool NeedsViewRefresh { get; set; }

        public virtual void RefreshContext()
        {
            NeedsViewRefresh = false;
            _itemsView?.Refresh();
        }

        /// <summary>
        /// Whether the item belongs to the context: relations that have the context's meta class
        /// on one side, instances of the context's meta class, and with no context or for other
        /// models every item.
        /// </summary>
        protected virtual bool IsInContext(PickerItemViewModel item)
        {
            SMObject context = Context?.SmartModel;
            SMMetaClass metaClass = (Context as IInstancesViewModel)?.MetaClass ?? context as SMMetaClass;
            if (metaClass == null)
                return true;
            var relation = item.SmartModel as SMRelation;
            if (relation != null)
                return metaClass.SoftEquals(relation.LeftTargetMetaClass) || metaClass.SoftEquals(relation.RightTargetMetaClass);
            var instance = item.SmartModel as SMInstance;
            if (instance != null)
                return metaClass.SoftEquals(instance.MetaClass);
            return true;
        }

        #endregion

        #region IFilterable

        /// <summary>
        /// Text the listed items' names, descriptions or namespaces must contain (case ignored);
        /// blank lists everything.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
            set
            {
                _filter = value;
                NotifyOfPropertyChange(() => Filter);
                _itemsView?.Refresh();
            }
        }

        private bool FilterItem(object item)
        {
            var pickerItem = item as PickerItemViewModel;
            if (pickerItem == null || pickerItem.SmartModel == null)
                return false;
            if (!IsInContext(pickerItem))
                return false;
            if (string.IsNullOrWhiteSpace(_filter))
                return true;
            var model = pickerItem.SmartModel;
            return Contains(model.Name, _filter) || Contains(model.Description, _filter) || Contains(model.Namespace, _filter);
        }

        private static bool Contains(string text, string part)
        {
            return text != null && text.IndexOf(part.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;
        }

        #endregion

        #region IGroupable

        /// <summary>
        /// The properties the user may group the list by; pickers put their own first.
        /// </summary>
        public virtual List<GroupablePropertyViewModel> GroupableProperties
        {
            get { return new List<GroupablePropertyViewModel> { new GroupablePropertyViewModel("SmartModel.Namespace", "Namespace") }; }
        }

        public List<GroupablePropertyViewModel> GroupedProperties
        {
            get { return _groupedProperties; }
            set
            {
                _groupedProperties = value ?? new List<GroupablePropertyViewModel>();
                NotifyOfPropertyChange(() => GroupedProperties);
                ApplyGrouping(_itemsView);
            }
        }

        #endregion

        #region IHasContextMenu

        /// <summary>
        /// The picker's commands (its command handlers and the external commands it was given).
        /// </summary>
        public BindableCollection<ContextMenuViewModel> CommandList
        {
            get { return _commandList ?? (_commandList = SmartModelerUIService.GetContextCommands(GetType(), _externalCommands)); }
            set
            {
                _commandList = value;
                NotifyOfPropertyChange(() => CommandList);
            }
        }

        #endregion
    }
}
