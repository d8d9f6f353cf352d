/*
 * Edits the unit item attached to a meta property in the inspector. Values are read from a working
 * copy (_model, and _unitModel for its unit) when one exists, and otherwise from the owning
 * MetaPropertyViewModel. Edit or Create makes that working copy, the Value* setters change it, and
 * Commit writes it back to the owner and queues an undoable change log on the worksheet. The two
 * picker views list the units and unit items known to the service and the current situation.
 * SelectedValue and SelectedUnitValue look up the current values in those lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using static CYVIVEX.SmartModelling.Common.CommonAccess;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.Enum;
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Services;
using System.Windows.Data;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;

namespace CYVIVEX.SmartModelling.UI.Inspectors
{
    /// <summary>
    /// Almost every member reads BoundPropertyDescriptor.PropertyOwner as a MetaPropertyViewModel,
    /// so the owner must be set to one before the inspector is used.
    /// </summary>
    public class UnitEditorViewModel : EditorBase<SMUnitItem>, ILabelledInspector, IDropable
    {
       
        /// <summary>
        /// Working copy of the unit item being edited. Null means there is no pending edit, so
        /// getters read the owner's unit item.
        /// </summary>
        private SMUnitItem _model = null;
        /// <summary>
        /// Working copy of the unit that new or edited unit items are attached to. It is cleared
        /// together with _model.
        /// </summary>
        private SMUnit _unitModel = null;

        /// <summary>
        /// The collection views wrap the bindable lists below and are created when
        /// PossibleUnitsView or PossibleUnitItemsView is first read.
        /// </summary>
        private ICollectionView _cvUnits = null;
        private ICollectionView _cvUnitItems = null;
        private BindableCollection<PickerItemViewModel> _bcUnits = null;
        private BindableCollection<PickerItemViewModel> _bcUnitItems = null;

        public UnitEditorViewModel()
        {
           
        }
        /// <summary>
        /// Returns the pending working copy if there is one, otherwise the owner's committed unit
        /// item. Setting it only swaps the working copy and notifies the bindings; nothing reaches
        /// the owner until Commit.
        /// </summary>
        public SMUnitItem CurrentUnitItem
        {
            get
            {
                if (_model != null)
                    return _model;
                return (BoundPropertyDescriptor.PropertyOwner as MetaPropertyViewModel).UnitItem;
            }
            set { _model = value; Refresh(); }
        }
         /// <summary>
         /// Setting a unit starts a new unit item in it. Create runs at once, builds a fresh
         /// working item tied to this unit and queues its change log.
         /// </summary>
         public SMUnit CurrentUnit
        {
            get
            {
                if (_unitModel != null)
                    return _unitModel;
                return (BoundPropertyDescriptor.PropertyOwner as MetaPropertyViewModel).UnitItem?.UnitBase;
            }
            set { _unitModel = value;  Create(); Refresh(); }
        }

        /// <summary>
        /// Uses a direct cast, so a null owner gives null, but an owner of another type throws
        /// instead of returning null.
        /// </summary>
        public SMPropertyTypes PropertyType
        {
            get
            {
                var metaPropViewModel = (MetaPropertyViewModel)BoundPropertyDescriptor.PropertyOwner;
                if (metaPropViewModel != null) return metaPropViewModel.PropertyType;
                return null;
            }
        }

        /// <summary>
        /// Must be called once the owner is bound; without it, changing the property type will not
        /// clear an incompatible unit.
        /// </summary>
        public void Initialize()
        {
            (BoundPropertyDescriptor.PropertyOwner as MetaPropertyViewModel).PropertyChanged += MetaPropertyViewModel_PropertyChanged;
        }
        /// <summary>
        /// Units apply only to Double properties. When the type switches away from Double, the unit
        /// item is dropped. Setting CurrentUnitItem to null clears the working copy, so Commit goes
        /// down its null branch and removes the owner's unit item.
        /// </summary>
        void MetaPropertyViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PropertyType")
            {
                if (this.PropertyType.CYVIVEXValue != CYVIVEX.Kernel.PropertyTypes.Double && CurrentUnitItem != null)
                {
                    CurrentUnitItem = null;
                    this.Commit();
                }
            }
        }
        /// <summary>
        /// Refreshes the content.
        /// </summary>
        public override void Refresh()
        {

            // The picker views are notified before the selections. This lets a binding that
            // re-reads in this order rebuild the lists that SelectedValue and SelectedUnitValue
            // search.
            NotifyOfPropertyChange(() => this.PossibleUnitItemsView);
            NotifyOfPropertyChange(() => this.PossibleUnitsView);

            NotifyOfPropertyChange(() => this.CurrentUnitItem);
            NotifyOfPropertyChange(() => this.CurrentUnit);

            NotifyOfPropertyChange(() => this.SelectedValue);
            NotifyOfPropertyChange(() => this.SelectedUnitValue);

            NotifyOfPropertyChange(() => ValueName);
            NotifyOfPropertyChange(() => ValueDescription);
            NotifyOfPropertyChange(() => ValueFactor);
            NotifyOfPropertyChange(() => ValueOffset);
            NotifyOfPropertyChange(() => ValueSymbol);

        }
        /// <summary>
        /// Passed straight through from the owner; this class never reads it itself.
        /// </summary>
        public Boolean IsUnitProperty
        {
            get
            {
                return (BoundPropertyDescriptor.PropertyOwner as MetaPropertyViewModel).IsUnitProperty;
            }
        }
        /// <summary>
        /// Rebuilds the list each time it is read. It clears the list, adds the service's units,
        /// then adds the units found in the current situation.
        /// </summary>
        public ICollectionView PossibleUnitsView
        {
            get
            {
                if (_bcUnits == null)
                {
                    _bcUnits = new BindableCollection<PickerItemViewModel>();
                    _cvUnits = CollectionViewSource.GetDefaultView(_bcUnits);
                    _cvUnits.Filter = new Predicate<object>(PossibleUnitsFilter);
                }
                else
                {
                    // The same bindable collection and view are reused, so bindings keep their
                    // reference while the contents are replaced.
                    _bcUnits.Clear();  
                }
                _bcUnits.AddRange(SmartModelerObjectService.Units);


                if (this.BoundPropertyDescriptor.PropertyOwner is MetaPropertyViewModel)
                {
                    var _metaPropertyViewModel = (MetaPropertyViewModel)this.BoundPropertyDescriptor.PropertyOwner;
                    if (_metaPropertyViewModel.ParentViewModel != null && _metaPropertyViewModel.ParentViewModel.Worksheet != null && _metaPropertyViewModel.ParentViewModel.Worksheet.Situation != null)
                    {
                        Situation situation = _metaPropertyViewModel.ParentViewModel.Worksheet.Situation;
                        var objectsInModel = new List<SMUnit>(situation.AllModels.OfType<SMUnit>());

                        // Project units are tagged Source.PROJECT. An equal entry already in the
                        // list is removed first, so the project entry ends up at the end instead
                        // of appearing twice.
                        foreach (var smObject in objectsInModel)
                        {
                            var newVm = new PickerItemViewModel(smObject, Source.PROJECT);

                            if (_bcUnits.Contains(newVm)) _bcUnits.Remove(newVm);

                            _bcUnits.Add(newVm);

                        }
                    }
                }
                // Keeps the current unit selectable even when neither the service nor the
                // situation lists it, for example a unit just made by Create.
                if (CurrentUnit  != null)
                {
                    var vm = _bcUnits.FirstOrDefault(item => CurrentUnit.SoftEquals(item.SmartModel));
                    if (vm == null)
                    {
                        vm = new PickerItemViewModel(CurrentUnit, Source.PROJECT);
                        _bcUnits.Add(vm);
                    }
                }
                _cvUnits.Refresh();
                return _cvUnits;
            }
        }
        /// <summary>
        /// Works the same way as PossibleUnitsView, but for unit items. Here the current item is
        /// added only when the owner is a MetaPropertyViewModel.
        /// </summary>
        public ICollectionView PossibleUnitItemsView
        {
            get
            {
                if (_bcUnitItems == null)
                {
                    _bcUnitItems = new BindableCollection<PickerItemViewModel>();
                    _cvUnitItems = CollectionViewSource.GetDefaultView(_bcUnitItems);
                    _cvUnitItems.Filter = new Predicate<object>(PossibleUnitItemsFilter);
                }
                else
                {
                    _bcUnitItems.Clear();
                }
                _bcUnitItems.AddRange(SmartModelerObjectService.UnitItems);

                // Read once before the list is rebuilt, so every lookup below compares against the
                // same item.
                var unitItemProp = CurrentUnitItem;

                if (this.BoundPropertyDescriptor.PropertyOwner is MetaPropertyViewModel)
                {
                    var _metaPropertyViewModel = (MetaPropertyViewModel)this.BoundPropertyDescriptor.PropertyOwner;
                    if (_metaPropertyViewModel.ParentViewModel != null && _metaPropertyViewModel.ParentViewModel.Worksheet != null && _metaPropertyViewModel.ParentViewModel.Worksheet.Situation != null)
                    {
                        Situation situation = _metaPropertyViewModel.ParentViewModel.Worksheet.Situation;
                        var objectsInModel = new List<SMUnitItem>(situation.AllModels.OfType<SMUnitItem>());

                        foreach (var smObject in objectsInModel)
                        {
                            var newVm = new PickerItemViewModel(smObject, Source.PROJECT);

                            if (_bcUnitItems.Contains(newVm)) _bcUnitItems.Remove(newVm);

                            _bcUnitItems.Add(newVm);

                        }

                    }

                    if (unitItemProp != null)
                    {
                        var vm = _bcUnitItems.FirstOrDefault(item => unitItemProp.SoftEquals(item?.SmartModel));
                        if (vm == null)
                        {
                            vm = new PickerItemViewModel(unitItemProp, Source.PROJECT);
                            _bcUnitItems.Add(vm);
                        }
                    }
                }
                _cvUnitItems.Refresh();
                return _cvUnitItems;
            }
        }

        /// <summary>
        /// Finds the list entry matching the current item. A PROJECT entry is preferred over a
        /// CYVIVEX_ENVIRONMENT entry with a soft-equal model. It returns null when nothing matches
        /// or there is no current item.
        /// </summary>
        public PickerItemViewModel SelectedValue
        {
            get
            {
                SMUnitItem currentItem = null;

                if (_model == null) currentItem = (BoundPropertyDescriptor.PropertyOwner as MetaPropertyViewModel).UnitItem;
                else currentItem = _model;


                PickerItemViewModel vm = null;
                if (currentItem != null)
                {
                    // Searches _bcUnitItems, so the result depends on the last read of
                    // PossibleUnitItemsView.
                    vm = _bcUnitItems.FirstOrDefault(m => m.SmartModel.SoftEquals(currentItem) && m.Source == Source.PROJECT);
                    if (vm == null) vm = _bcUnitItems.FirstOrDefault(m => m.SmartModel.SoftEquals(currentItem) && m.Source == Source.CYVIVEX_ENVIRONMENT);
                }

                return vm;
            }
            // Picking an entry clones its model, so the picker's object is never changed. The
            // clone becomes the working copy and is committed at once. Null entries or entries
            // without a model are ignored.
            set
            {
                if (value != null && value.SmartModel != null)
                {
                    _model = value.SmartModel.DeepClone() as SMUnitItem;
                    _unitModel = _model.UnitBase;
                    this.Commit();
                }

            }

        }
        /// <summary>
        /// Cancels this instance.
        /// </summary>
        public void Cancel()
        {
            IsDirty = false;
            _model = null;
            _unitModel = null;

            Refresh();
        }

        /// <summary>
        /// Commit the changed Value
        /// </summary>
        public void Commit()
        {
            IsDirty = false;

            if (_model != null)
            {
                #region OLD VERSION
                // A unit item cannot be stored without a unit, so a new unit is made and linked
                // both ways. Its namespace comes from the unit-item setting, and its name and
                // description from the unit setting.
                if (_model.UnitBase == null)
                {
                    SMUnit smUnit = SmartModelFactory.CreateUnitBaseSmartModel(
                    System.Guid.NewGuid(),
                     SmartModelerObjectService.GetSettingForNewObject(typeof(SMUnitItem)).NamespaceResult,
                   SmartModelerObjectService.GetSettingForNewObject(typeof(SMUnit)).NameResult,
                   SmartModelerObjectService.GetSettingForNewObject(typeof(SMUnit)).DescrResult, "");
                    smUnit.UnitItems.Add(_model);
                    _model.UnitBase = smUnit;
                }
                // Marks the unit, the item and the owning property as having explicit dependencies
                // before the change log records them.
                _model.UnitBase.AreDirectDependenciesSpecified = true;
                _model.AreDirectDependenciesSpecified = true;

                var metaPropViewModel = (BoundPropertyDescriptor.PropertyOwner as MetaPropertyViewModel);
                metaPropViewModel.SmartModel.AreDirectDependenciesSpecified = true;
                metaPropViewModel.UnitItem = _model;

                // The log records the property's new dependency, the item as added with its
                // dependency, and the unit as added with a new dependency. It is then queued on
                // the owner's worksheet.
                var undoItem = new SmartModelChangeLog(true); //UNDO Management
                undoItem.Add(metaPropViewModel.SmartModel, DependencySet.Instance);

                undoItem.Add(_model, Added.Instance);
                undoItem.Add(_model, DependencySet.Instance);
                undoItem.Add(_model.UnitBase, Added.Instance);
                undoItem.Add(_model.UnitBase, DependencyAdded.Instance);

                (BoundPropertyDescriptor.PropertyOwner as MetaPropertyViewModel).Worksheet.QueueChanges(undoItem, true, true);
                #endregion
                // Clearing the working copies makes getters read the owner again. A committed edit
                // therefore shows as the owner's value, not as a still-pending copy.
                _model = null;
                _unitModel = null;


            }
            else
            {
                (BoundPropertyDescriptor.PropertyOwner as MetaPropertyViewModel).UnitItem = null;
            }
            Refresh();
            // Both selections are looked up again after Refresh, so these refresh whatever entries
            // now match.
            this.SelectedValue?.Refresh();
            this.SelectedUnitValue?.Refresh();
        }
        /// <summary>
        /// Create this instance.
        /// </summary>
        public void Create()
        {
            IsDirty = true;
            // CurrentUnit falls back to the owner's unit, so a new unit is made only when neither
            // a working unit nor a committed one exists.
            if (this.CurrentUnit == null)
            {
                SMUnit smUnit = SmartModelFactory.CreateUnitBaseSmartModel(
                 System.Guid.NewGuid(),
                 SmartModelerObjectService.GetSettingForNewObject(typeof(SMUnit)).NamespaceResult,
                SmartModelerObjectService.GetSettingForNewObject(typeof(SMUnit)).NameResult,
                SmartModelerObjectService.GetSettingForNewObject(typeof(SMUnit)).DescrResult, "UNIT");
                _unitModel = smUnit;
            }
            else if (_unitModel == null)
            {
                _unitModel = CurrentUnit;
            }

            // The new item starts with the numeric arguments 1 and 0, the symbol text "SYMBOL" and
            // the working unit as its base.
            var unitItem = SmartModelFactory.CreateUnitItemSmartModel(
                    System.Guid.NewGuid(),
                    SmartModelerObjectService.GetSettingForNewObject(typeof(SMUnitItem)).NamespaceResult,
                   SmartModelerObjectService.GetSettingForNewObject(typeof(SMUnitItem)).NameResult,
                   SmartModelerObjectService.GetSettingForNewObject(typeof(SMUnitItem)).DescrResult,
                   1,
                   0, 
                   "SYMBOL", _unitModel);

            _model = unitItem;
            
            Refresh();

            var _metaPropertyViewModel = (BoundPropertyDescriptor.PropertyOwner as MetaPropertyViewModel);
            // The same change log entries as in Commit, built for the newly created item.
            var undoItem = new SmartModelChangeLog(true);
            undoItem.Add(_metaPropertyViewModel.SmartModel, DependencySet.Instance);

            undoItem.Add(_model, Added.Instance);
            undoItem.Add(_model, DependencySet.Instance);
            undoItem.Add(_model.UnitBase, Added.Instance);
            undoItem.Add(_model.UnitBase, DependencyAdded.Instance);


            _metaPropertyViewModel.Worksheet.QueueChanges(undoItem, true, true);
        }

        /// <summary>
        /// Edit this instance.
        /// </summary>
        public void Edit()
        {
            IsDirty = true;
            if (CurrentUnitItem == null) Create();
            else if (_model == null)
            {
                _model = CurrentUnitItem.DeepClone() as SMUnitItem;
                _unitModel = _model.UnitBase;
                Refresh();
            }
        }

        /// <summary>
        /// Starts the change.
        /// </summary>
        public void StartChange()
        {
            this.Edit();
        }
        /// <summary>
        /// Gets a value indicating whether this instance is dirty.
        /// </summary>
        /// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
        public bool IsDirty { get => _isDirty;
            // Raises a change notification on every set, even when the value does not change.
            set
            {
                _isDirty = value;
                NotifyOfPropertyChange(() => this.IsDirty);
            }
        }
        bool _isDirty;

        /// <summary>
        /// Both filters accept every item, so the views show the whole list.
        /// </summary>
        bool PossibleUnitsFilter(object item)
        {
            return true;
        }
        bool PossibleUnitItemsFilter(object item)
        {
            return true;
        }
        /// <summary>
        /// Same lookup as SelectedValue, but for units in _bcUnits. It prefers the working unit and
        /// falls back to the unit of the owner's item.
        /// </summary>
        public PickerItemViewModel SelectedUnitValue
        {
            get
            {
                SMUnit currentUnit = null;

                if (_unitModel == null) currentUnit = (BoundPropertyDescriptor.PropertyOwner as MetaPropertyViewModel).UnitItem?.UnitBase;
                else currentUnit = _unitModel;


                PickerItemViewModel vm = null;
                if (currentUnit != null)
                {
                    vm = _bcUnits.FirstOrDefault(m => m.SmartModel.SoftEquals(currentUnit) && m.Source == Source.PROJECT);
                    if (vm == null) vm = _bcUnits.FirstOrDefault(m => m.SmartModel.SoftEquals(currentUnit) && m.Source == Source.CYVIVEX_ENVIRONMENT);
                }

                return vm;
            }
            // Picking a unit clones it and goes through CurrentUnit. That calls Create, which
            // starts a new unit item in that unit rather than changing the existing item.
            set
            {
                if (value != null && value.SmartModel != null)
                { 
                    CurrentUnit = value.SmartModel.DeepClone() as SMUnit;
                }

            }

        }

        /// <summary>
        /// Drops the pending unit and item and refreshes. The owner's committed unit item is not
        /// changed.
        /// </summary>
        public void ResetSelection()
        {
            _unitModel = null;
            CurrentUnitItem = null;
        }

        #region IDRAGDROP
        /// <summary>
        /// The drop target accepts IDragable data and has no named data format.
        /// </summary>
        public Type DataType => typeof(IDragable);

        public string DataFormat => null;

        /// <summary>
        /// Any non-null data passes this check; Drop itself filters by type.
        /// </summary>
        public bool PostCheckData(object data)
        {
            return (data != null);
        }

        public void TargetLeft()
        {
        }
        /// <summary>
        /// Only picker entries that carry a unit item are used. They go through the SelectedValue
        /// setter, so the dropped model is cloned and committed at once. The index and coordinates
        /// are ignored.
        /// </summary>
        public void Drop(object sender, object data, int index = -1, double x = 0, double y = 0)
        {
            if (data is PickerItemViewModel && (data as PickerItemViewModel).SmartModel is SMUnitItem)
                SelectedValue = data as PickerItemViewModel;
        }
        #endregion

        #region INSPECTORVIEWPROPERTIES


        /// <summary>
        /// Each Value* setter follows the same steps: Edit makes or reuses the working copy, the
        /// field is changed on CurrentUnitItem (which is now that copy), and Commit writes it to
        /// the owner and clears the copy. For example, setting ValueName to "m" on a committed item
        /// clones it, renames the clone and commits the clone as the owner's new unit item.
        /// </summary>
        public String ValueName
        {
            get
            {
                var item = CurrentUnitItem;
                if (item != null)
                    return item.Name;
                return null;
            }
            set
            {
                // Now edit...
                this.Edit();

                var item = CurrentUnitItem;
                if (item != null)
                {
                    item.Name = value;
                }
                // very important to commit the value
                this.Commit();
            }
        }
        public String ValueDescription
        {
            get
            {
                var item = CurrentUnitItem;
                if (item != null)
                    return item.Description;
                return null;
            }
            set
            {
                // Now edit...
                this.Edit();

                var item = CurrentUnitItem;
                if (item != null)
                {
                    item.Description = value;
                }
                // very important to commit the value
                this.Commit();
            }
        }
        public String ValueSymbol
        {
            get
            {
                var item = CurrentUnitItem;
                return item?.Symbol;
            }
            set
            {
                // Now edit...
                this.Edit();

                var item = CurrentUnitItem;
                if (item != null)
                {
                    item.Symbol = value;
                }
                // very important to commit the value
                this.Commit();
            }
        }
        /// <summary>
        /// Reads 0 when there is no unit item. Setting it still goes through Edit and Commit like
        /// the text fields.
        /// </summary>
        public double ValueFactor
        {
            get
            {
                var item = CurrentUnitItem;
                return item?.Factor ?? default(double);
            }
            set
            {
                // Now edit...
                this.Edit();

                var item = CurrentUnitItem;
                if (item != null)
                {
                    item.Factor = value;
                }
                // very important to commit the value
                this.Commit();
            }
        }
        /// <summary>
        /// Same as ValueFactor, for the offset, also reading 0 when there is no item.
        /// </summary>
        public double ValueOffset
        {
            get
            {
                var item = CurrentUnitItem;
                return item?.Offset ?? default(double);
            }
            set
            {
                // Now edit...
                this.Edit();

                var item = CurrentUnitItem;
                if (item != null)
                {
                    item.Offset = value;
                }
                // very important to commit the value
                this.Commit();
            }
        }
        #endregion
    }
}
