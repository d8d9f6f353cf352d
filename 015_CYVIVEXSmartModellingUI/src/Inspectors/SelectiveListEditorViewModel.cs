/*
 * Inspector editor for a meta property's selective list, reaching the owning MetaPropertyViewModel
 * through BoundPropertyDescriptor.PropertyOwner. Edits go into a deep-cloned working copy in
 * _model, made by Edit, Create or Drop. Commit writes that copy to the owner, flags dependencies
 * as specified and clears it, while Cancel just discards it. The picker combines service-wide
 * lists, the worksheet situation's lists and the current list, filtered to the owner's property
 * type. Initialize must run first so the lists exist and owner type changes re-filter the picker.
 */
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using System.ComponentModel;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.Common.Models.Enum;
using System.Windows.Data;
using CYVIVEX.SmartModelling.Common.SmartModels;
using Delta = CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using System;
using CYVIVEX.SmartModelling.Common.Models;
using System.Linq;
using System.Collections.Generic;
using CYVIVEX.SmartModelling.UI.Services;
using static CYVIVEX.SmartModelling.Common.CommonAccess;

namespace CYVIVEX.SmartModelling.UI.Inspectors
{
    public class SelectiveListEditorViewModel : EditorBase<SMSelectiveList>, ILabelledInspector, IDropable
    {
        /// <summary>
        /// Raised whenever a working copy starts; the comment on Create ties it to enabling the
        /// commit button.
        /// </summary>
        private bool _isDirty = false;
        /// <summary>
        /// Pending working copy. While it is null, CurrentSelectiveList reflects the owner's own
        /// list instead.
        /// </summary>
        private SelectiveListViewModel _model = null;
        /// <summary>
        /// Backing store for PossibleSelectiveListsView. It is rebuilt from scratch by every
        /// UpdateLists call.
        /// </summary>
        private BindableCollection<PickerItemViewModel> _bcLists = new BindableCollection<PickerItemViewModel>();

        public SelectiveListEditorViewModel()
        {
        }

        /*******************************************************************/
        public SelectiveListViewModel CurrentSelectiveList
        {
            // Without a working copy, every read builds a new wrapper around the owner's list
            // itself, not a clone. To get a stable copy, callers that modify the list run Edit
            // first.
            get
            {
                if (_model != null)
                    return _model;

                MetaPropertyViewModel mpvm = (MetaPropertyViewModel)BoundPropertyDescriptor.PropertyOwner;
                SelectiveListViewModel model = mpvm.SelectiveList != null ? new SelectiveListViewModel { Worksheet = mpvm.Worksheet, SmartModel = mpvm.SelectiveList } : null;
                return model;
            }
            set
            {
                // Only a different reference counts as a change. Assigning any other value,
                // including null, replaces the working copy and re-raises every bound property.
                if (_model != value)
                {
                    _model = value;
                    // Refresh
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Re-raises change notifications for all values the view binds to. It runs after any
        /// change to the working copy or to the lists.
        /// </summary>
        public override void Refresh()
        {
            // Refresh the lists first as they depend on selected SelectiveList
            NotifyOfPropertyChange(() => PossibleSelectiveListsView);

            // Now that lists are refreshed, we corelate with the model
            NotifyOfPropertyChange(() => CurrentSelectiveList);
            NotifyOfPropertyChange(() => SelectedValue);
            NotifyOfPropertyChange(() => ValueName);
            NotifyOfPropertyChange(() => ValueDescription);
            NotifyOfPropertyChange(() => PropertyType);
        }

        /*******************************************************************/
        /*
         * LIST MANAGEMENT
         */
        /*******************************************************************/
        public void Initialize()
        {
            // Both steps read PropertyOwner, so this needs the descriptor bound first. Each call
            // adds another PropertyChanged handler.
            UpdateLists();
            ((MetaPropertyViewModel)BoundPropertyDescriptor.PropertyOwner).PropertyChanged += MetaPropertyViewModel_PropertyChanged;
        }

        private void MetaPropertyViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change of the owner's property type only re-filters the picker; the selection and
            // working copy are left alone.
            if (e.PropertyName == nameof(PropertyType))
            {
                NotifyOfPropertyChange(() => PossibleSelectiveListsView);
            }
        }

        private void UpdateLists()
        {
            // Clear
            _bcLists.Clear();

            // Add general ones
            _bcLists.AddRange(SmartModelerObjectService.SelectiveLists);

            // Only a MetaPropertyViewModel owner contributes worksheet and current lists; any
            // other owner keeps just the global ones.
            if (BoundPropertyDescriptor.PropertyOwner is MetaPropertyViewModel)
            {
                MetaPropertyViewModel mpvm = BoundPropertyDescriptor.PropertyOwner as MetaPropertyViewModel;

                // Add worksheet ones
                if (mpvm.ParentViewModel != null && mpvm.ParentViewModel.Worksheet != null && mpvm.ParentViewModel.Worksheet.Situation != null)
                {
                    Situation situation = mpvm.ParentViewModel.Worksheet.Situation;

                    List<SMSelectiveList> lSelectiveLists = new List<SMSelectiveList>(situation.AllModels.OfType<SMSelectiveList>());

                    foreach (var selectiveList in lSelectiveLists)
                    {
                        var vm = new PickerItemViewModel(selectiveList, Source.PROJECT);
                        // An equal item already in the list is replaced, so the project version
                        // wins and moves to the end. For example, global A and B plus worksheet B
                        // and C give A, B (project), C.
                        if (_bcLists.Contains(vm))
                            _bcLists.Remove(vm);

                        _bcLists.Add(vm);
                    }
                }

                // Add model
                SelectiveListViewModel currentSelectiveList = CurrentSelectiveList;
                if (currentSelectiveList != null)
                {
                    // The current list is added last, the same way, so it is present even if no
                    // other source supplies it.
                    var vm = new PickerItemViewModel(currentSelectiveList.SmartModel, Source.PROJECT);
                    if (_bcLists.Contains(vm))
                        _bcLists.Remove(vm);

                    _bcLists.Add(vm);
                }
            }

            // Refresh
            Refresh();
        }

        public ICollectionView PossibleSelectiveListsView
        {
            get
            {
                // WPF returns the same default view for the same collection on every call.
                // Assigning Filter here re-applies filtering to that shared view.
                ICollectionView _cvList = CollectionViewSource.GetDefaultView(_bcLists);
                _cvList.Filter = new Predicate<object>(PossibleSelectiveListFilter);
                return _cvList;
            }
        }

        /// <summary>
        /// Accepts a picker item when its list's DataType equals the owner's property type. When
        /// the owner has no type or has None, every list passes. Non-picker items and
        /// non-MetaPropertyViewModel owners are rejected.
        /// </summary>
        private bool PossibleSelectiveListFilter(object item)
        {
            if (item != null && item is PickerItemViewModel)
            {
                // Parse it
                SMSelectiveList smSelectiveList = (item as PickerItemViewModel).SmartModel as SMSelectiveList;

                if (BoundPropertyDescriptor.PropertyOwner is MetaPropertyViewModel)
                {
                    // No type selected -> select all
                    if (PropertyType == null || PropertyType.CYVIVEXValue == CYVIVEX.Kernel.PropertyTypes.None)
                        return true;

                    return smSelectiveList.DataType.Equals(PropertyType);
                }
            }
            return false;
        }

        /*******************************************************************/
        /*
         * SELECTIVE LIST
         */
        /*******************************************************************/
        public PickerItemViewModel SelectedValue
        {
            // Searches only the filtered view. If the current list's type is filtered out, nothing
            // is selected and this returns null.
            get
            {
                SelectiveListViewModel currentSelectiveList = CurrentSelectiveList;
                if (currentSelectiveList != null)
                {
                    SMSelectiveList model = currentSelectiveList.SmartModel;

                    foreach (PickerItemViewModel vm in PossibleSelectiveListsView)
                    {
                        if (model != null && vm.SmartModel.Equals(model))
                            return vm;
                    }
                }
                return null;
            }
            set
            {
                // Picking a list that SoftEquals the current one is ignored. Otherwise a deep
                // clone is used so later edits never alter the picked list, and Commit applies it
                // at once.
                if (value != null && value.SmartModel != null && !value.SmartModel.SoftEquals(CurrentSelectiveList?.SmartModel))
                {
                    var owner = (MetaPropertyViewModel)BoundPropertyDescriptor.PropertyOwner;

                    _model = new SelectiveListViewModel
                    {
                        Source = value.Source,
                        Worksheet = owner.Worksheet,
                        SmartModel = (SMSelectiveList)value.SmartModel.DeepClone()
                    };

                    Commit();
                }
            }
        }

        /// <summary>
        /// With no working copy, Commit takes its else branch and clears the owner's list.
        /// </summary>
        public void ResetSelection()
        {
            _model = null;
            Commit();
        }

        /// <summary>
        /// Discards the working copy without writing it, so the owner keeps whatever was last
        /// committed.
        /// </summary>
        public void Cancel()
        {
            IsDirty = false;
            // Reset
            _model = null;
            Refresh(); // Refresh
        }

        /// <summary>
        /// With a working copy, this writes it to the owner and then drops it. Without one, it sets
        /// the owner's list to null. Both paths refresh the owner and rebuild the lists.
        /// </summary>
        public void Commit()
        {
            IsDirty = false;

            if (_model != null)
            {
                // Has changed
                // Get property we're editing
                var mpvm = (MetaPropertyViewModel)BoundPropertyDescriptor.PropertyOwner;

                // The owner receives the working copy's SmartModel instance itself. The property,
                // the list and each of its items are then flagged as having direct dependencies
                // specified.
                mpvm.SelectiveList = _model.SmartModel;
                mpvm.SmartModel.AreDirectDependenciesSpecified = true;
                _model.SmartModel.AreDirectDependenciesSpecified = true;
                if (_model.SmartModel.SelectiveItems != null)
                {
                    foreach (var selectiveItem in _model.SmartModel.SelectiveItems)
                    {
                        selectiveItem.AreDirectDependenciesSpecified = true;
                    }
                }

                // An untyped owner adopts the list's type. Example: an owner whose type is None,
                // given a list of some type X, ends up typed X, which then narrows the picker
                // filter to lists of type X.
                if (mpvm?.PropertyType == null || mpvm?.PropertyType?.CYVIVEXValue == CYVIVEX.Kernel.PropertyTypes.None)
                {
                    // We don't have a property type yet -> the one from the SelectiveList becomes the one of the element being edited...
                    ((MetaPropertyViewModel)BoundPropertyDescriptor.PropertyOwner).PropertyType = _model.PropertyType;
                }

                // Clearing the copy makes CurrentSelectiveList read the owner's freshly assigned
                // list again.
                _model = null;
            }
            else
            {
                ((MetaPropertyViewModel)BoundPropertyDescriptor.PropertyOwner).SelectiveList = null;
            }

            // Refresh the property
            ((MetaPropertyViewModel)BoundPropertyDescriptor.PropertyOwner).Refresh();

            // Refresh Lists
            UpdateLists();
            // Runs after UpdateLists so the matching item is looked up in the rebuilt view.
            SelectedValue?.Refresh();
        }

        /*******************************************************************/
        /*
         * CRUD
         */
        /*******************************************************************/
        public void Create()
        {
            // Enable commit button
            IsDirty = true;


            // Create new SelectiveList
            SMSelectiveList list = SmartModelFactory.CreateSelectiveListSmartModel(Guid.NewGuid(), SmartModelerObjectService.GetSettingForNewObject(typeof(SMSelectiveList)).NamespaceResult, SmartModelerObjectService.GetSettingForNewObject(typeof(SMSelectiveList)).NameResult, SmartModelerObjectService.GetSettingForNewObject(typeof(SMSelectiveList)).DescrResult, ((MetaPropertyViewModel)BoundPropertyDescriptor.PropertyOwner).PropertyType);

            // The new list gets a fresh Guid, the configured default namespace, name and
            // description, and the owner's property type. It remains an uncommitted working copy
            // with IsDirty set until Commit runs.
            var owner = (MetaPropertyViewModel)BoundPropertyDescriptor.PropertyOwner;

            // Assign as selected
            this.CurrentSelectiveList = new SelectiveListViewModel
                                        {
                                            Worksheet = owner.Worksheet,
                                            SmartModel = list
                                        };
        }


        /// <summary>
        /// Called when the grid adds a row. The item is created and handed back through e.NewItem,
        /// so the grid shows the model-backed view model instead of building its own.
        /// </summary>
        public void CreateItem(System.Windows.Controls.AddingNewItemEventArgs e)
        {
            // Ensures a working copy exists, creating a whole new list if the owner has none.
            Edit();

            var owner = (MetaPropertyViewModel)BoundPropertyDescriptor.PropertyOwner;

            // Assign as selected
            if (_model?.SmartModel != null && owner?.Worksheet != null)
            {
                // When creating new item, we need to create the item beforehand
                SMSelectiveItem si = CYVIVEX.SmartModelling.Common.CommonAccess.SmartModelFactory.CreateSelectiveItemSmartModel(Guid.NewGuid(), SmartModelerObjectService.GetSettingForNewObject(typeof(SMSelectiveItem)).NamespaceResult, SmartModelerObjectService.GetSettingForNewObject(typeof(SMSelectiveItem)).NameResult, SmartModelerObjectService.GetSettingForNewObject(typeof(SMSelectiveItem)).DescrResult, null, _model.SmartModel);
                // The new item's view model is then found by Name; if another item already has
                // that default name, the first match is returned.
                _model.AddSelectiveItem(si);

                // Get model
                SelectiveItemViewModel tempData = _model.SelectiveItems.FirstOrDefault(m => m.Name == si.Name);
                // Notify
                e.NewItem = tempData;

                // Create changelog
                SmartModelChangeLog cl = new SmartModelChangeLog(true);
                // The change log records a dependency added on the list and the item itself as
                // added. It is queued on the owner's worksheet before Commit writes the list to
                // the owner.
                cl.Add(_model.SmartModel, Delta.DependencyAdded.Instance);
                cl.Add(si, Delta.Added.Instance);

                owner.Worksheet.QueueChanges(cl, true, true);
            }

            Commit();
        }

        /// <summary>
        /// Delete removes every selected grid row from the working copy and logs each removal.
        /// Commit runs even when nothing was selected.
        /// </summary>
        public void OnPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs ea)
        {
            if (ea?.Key == System.Windows.Input.Key.Delete)
            {
                // After Edit, CurrentSelectiveList returns the working copy, so the removals below
                // do not touch the owner's list until Commit.
                Edit();
                var dg = sender as System.Windows.Controls.DataGrid;

                var list = dg?.SelectedItems;
                if (list != null && list.Count > 0)
                {
                    // Remove element in the model
                    SmartModelChangeLog cl = new SmartModelChangeLog(true);
                    foreach (SelectiveItemViewModel data in list)
                    {
                        var model = data?.SmartModel;
                        if (model != null)
                        {
                            CurrentSelectiveList.SmartModel.SelectiveItems.Remove(model);
                            cl.Add(model, Delta.Removed.Instance);
                        }
                    }

                    // The dependency removal is logged once per key press, however many items were
                    // deleted.
                    cl.Add(CurrentSelectiveList.SmartModel, Delta.DependencyRemoved.Instance);
                    ((MetaPropertyViewModel)BoundPropertyDescriptor.PropertyOwner)?.Worksheet?.QueueChanges(cl, true, true);
                }

                Commit();
            }
        }

        /*******************************************************************/
        /*
         * EDIT
         */
        /*******************************************************************/
        public void Edit()
        {
            // Marks the editor dirty, then makes sure a working copy exists. An owner without a
            // list gets a brand-new one from Create.
            IsDirty = true;
            if (CurrentSelectiveList == null)
            {
                // Create one
                Create();
            }
            else
            {
                // Edit
                if (_model == null)
                {
                    // A deep clone keeps edits off the owner's list until Commit; an existing copy
                    // is reused, so repeated Edit calls keep earlier changes.
                    var cSL = CurrentSelectiveList;
                    _model = new SelectiveListViewModel
                             {
                                 Worksheet = cSL.Worksheet,
                                 SmartModel = (SMSelectiveList)cSL.SmartModel.DeepClone()
                             };
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Entry point for a change starting in the view; it behaves exactly like Edit.
        /// </summary>
        public void StartChange()
        {
            Edit();
        }

        /*******************************************************************/
        /*
         * DRAG'N DROP
         */
        /*******************************************************************/
        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            set
            {
                // Notifies on every assignment, even when the value is unchanged.
                _isDirty = value;
                NotifyOfPropertyChange(() => IsDirty);
            }
        }

        // DND
        public string DataFormat => null;

        /// <summary>
        /// Advertises the drag type the drop target takes; PostCheckData then accepts any non-null
        /// payload.
        /// </summary>
        public Type DataType => typeof(IDragable);

        public bool PostCheckData(object data) => data != null;

        public void TargetLeft()
        {
        }

        /// <summary>
        /// Only picker items holding a selective list are taken. The index and coordinates are
        /// ignored, and the clone stays uncommitted with IsDirty set.
        /// </summary>
        public void Drop(object sender, object data, int index = -1, double x = 0, double y = 0)
        {
            // Get the data
            if (data is PickerItemViewModel)
            {
                if ((data as PickerItemViewModel).SmartModel is SMSelectiveList)
                {
                    // Clone & wrap selectivelist
                    // Enable commit button
                    IsDirty = true;
                    var owner = (MetaPropertyViewModel)BoundPropertyDescriptor.PropertyOwner;
                    this.CurrentSelectiveList = new SelectiveListViewModel
                                                {
                                                    Worksheet = owner.Worksheet,
                                                    SmartModel = (SMSelectiveList)(data as PickerItemViewModel).SmartModel.DeepClone()
                                                };
                }
            }
        }

        /*******************************************************************/
        /*
         * GETTERS/SETTERS
         */
        /*******************************************************************/
        public SMPropertyTypes PropertyType
        {
            // Reads the owner's type on each access; nothing is cached here.
            get
            {
                // Get property model we're editing
                var model = (MetaPropertyViewModel)BoundPropertyDescriptor.PropertyOwner;
                if (model != null)
                    return model.PropertyType;
                else return null;
            }
        }

        public string ValueName
        {
            get
            {
                SelectiveListViewModel currentSelectiveList = CurrentSelectiveList;
                if (currentSelectiveList != null)
                {
                    return currentSelectiveList.Name;
                }
                return null;
            }
            set
            {
                // Edit makes CurrentSelectiveList return the working copy, so the new name lands
                // there and Commit writes it to the owner immediately.
                Edit();

                SelectiveListViewModel currentSelectiveList = CurrentSelectiveList;
                if (currentSelectiveList != null)
                {
                    currentSelectiveList.Name = value;
                }

                Commit();
            }
        }

        public string ValueDescription
        {
            get
            {
                SelectiveListViewModel currentSelectiveList = CurrentSelectiveList;
                if (currentSelectiveList != null)
                {
                    return currentSelectiveList.Description;
                }
                return null;
            }
            set
            {
                // Same pattern as ValueName: the description is set on a working copy and
                // committed right away.
                Edit();

                SelectiveListViewModel currentSelectiveList = CurrentSelectiveList;
                if (currentSelectiveList != null)
                {
                    currentSelectiveList.Description = value;
                }

                Commit();
            }
        }
    }
}
