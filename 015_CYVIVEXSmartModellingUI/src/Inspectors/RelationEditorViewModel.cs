/*
 * Edits which relation a graph connection carries. It works on a shallow clone of that relation
 * and writes nothing back until the changes are committed. The connection is the bound property
 * owner and is either a relation-instance connection or a scope connection; the context properties
 * hide that difference when reading and writing the relation and its two target meta classes.
 * Picker lists of compatible relations and of the left and right meta class ancestries feed the
 * views. Commit writes the clone back, moves it between parent meta classes, queues a change log
 * on the worksheet and drops the clone. Initialize must be called for the lists to follow later
 * changes on the connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using System.ComponentModel.Composition;

using Caliburn.Micro;

using CYVIVEX.SmartModelling.Common;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.ViewModels.Connections;
using CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements;

namespace CYVIVEX.SmartModelling.UI.Inspectors
{
    /// <summary>
    /// The Relational Editor Inspector.
    /// </summary>
    public class RelationEditorViewModel : EditorBase<SMRelation>, ILabelledInspector
    {
        /// <summary>
        /// Backing field for IsDirty. Create, Edit and the setters of CurrentRelation and the meta
        /// class selections set it; Commit and ResetSelection clear it.
        /// </summary>
        private bool _isDirty;
        public RelationEditorViewModel()
        {
        }

        /// <summary>
        /// Null when the bound owner is not a ConnectionViewModel. Every context property below
        /// then falls through to its null or no-op branch, because each one first tests the
        /// concrete connection type.
        /// </summary>
        public ConnectionViewModel Context { get { return BoundPropertyDescriptor.PropertyOwner as ConnectionViewModel; } }
        
        /// <summary>
        /// A scope connection only needs this editor when it uses a relation. Every other
        /// connection type, including a null context, counts as applicable.
        /// </summary>
        public bool IsApplicable
        {
            get
            {
                if (Context is ScopeConnectionViewModel)
                    return (Context as ScopeConnectionViewModel).UsesRelation;
                else
                    return true;
            }
        }

        /// <summary>
        /// Working copy of the relation. Null means "not yet taken": the next read of
        /// CurrentRelation clones it again from the connection, which is how ResetSelection
        /// discards pending edits.
        /// </summary>
        private SMRelation _model = null;

        public SMRelation CurrentRelation
        {
            get
            {
                if (_model == null)
                {
                    // The clone is made lazily on first read, so unsaved edits on the copy do not
                    // touch the connection's relation until Commit.
                    _model = RelationOfContext?.ShallowClone() as SMRelation;
                }
                return _model;

            }
            set
            {
                // Cloning keeps the picker item's own relation from being changed by later edits
                // to the working copy.
                _model = value?.ShallowClone() as SMRelation;
                // Clearing both cached selections makes the getters derive them again from the new
                // relation's target meta classes.
                _selectedLeftMetaClass = null;
                _selectedRightMetaClass = null;
                IsDirty = true;
                Refresh();
            }
        }
        
        /// <summary>
        /// Reads and writes the relation stored on the connection itself, as opposed to the working
        /// copy in CurrentRelation.
        /// </summary>
        public SMRelation RelationOfContext
        {
            get
            {
                if (Context is RelationInstanceConnectionViewModel)
                    return (Context as RelationInstanceConnectionViewModel).Relation;
                else if (Context is ScopeConnectionViewModel)
                    return (Context as ScopeConnectionViewModel)?.ScopedConnectionSmartModel?.SMObject as SMRelation;
                else
                    return null;
            }
            set
            {
                if (Context is RelationInstanceConnectionViewModel)
                    (Context as RelationInstanceConnectionViewModel).Relation = value;
                else if (Context is ScopeConnectionViewModel)
                {
                    // A scope connection without a scoped smart model has nowhere to store the
                    // relation, so the assignment is skipped but the refresh still runs.
                    if ((Context as ScopeConnectionViewModel).ScopedConnectionSmartModel != null)
                        (Context as ScopeConnectionViewModel).ScopedConnectionSmartModel.SMObject = value;
                }

                Refresh();
            }
        }

        /// <summary>
        /// Meta class of the element at the connection's From end. For relation instances it comes
        /// from the instance's smart model; for scopes it is the scoped object itself.
        /// </summary>
        public SMMetaClass LeftContextElementMetaClass
        {
            get
            {
                if (Context is RelationInstanceConnectionViewModel)
                    return (Context.From?.Element as RelationalInstanceViewModel)?.SmartModel?.MetaClass;
                else if (Context is ScopeConnectionViewModel)
                    return (Context.From?.Element as ScopedMetaClassViewModel)?.SmartModel?.SMObject;
                else
                    return null;
            }

        }
        
        /// <summary>
        /// Parent meta class the relation hangs from on the connection. Commit reads it before
        /// changing anything and treats it as the old parent.
        /// </summary>
        public SMMetaClass LeftTargetMetaClass
        {
            get
            {
                if (Context is RelationInstanceConnectionViewModel)
                    return (Context as RelationInstanceConnectionViewModel).ParentMetaClass;
                else if (Context is ScopeConnectionViewModel)
                    return (Context as ScopeConnectionViewModel)?.ScopedConnectionSmartModel?.Parent;
                else
                    return null;
            }
            set
            {
                if (Context is RelationInstanceConnectionViewModel)
                    (Context as RelationInstanceConnectionViewModel).ParentMetaClass = value;
                else if (Context is ScopeConnectionViewModel)
                    if ((Context as ScopeConnectionViewModel).ScopedConnectionSmartModel != null)
                    {
                        (Context as ScopeConnectionViewModel).ScopedConnectionSmartModel.Parent = value;
                        // For scope connections the relation's own left target is kept in step
                        // with the scoped model's Parent; relation-instance connections only get
                        // ParentMetaClass set.
                        if ((Context as ScopeConnectionViewModel).ScopedConnectionSmartModel.SMObject is SMRelation)
                            ((Context as ScopeConnectionViewModel).ScopedConnectionSmartModel.SMObject as SMRelation).LeftTargetMetaClass = value;
                    }
            
                Refresh();
            }
        }

        /// <summary>
        /// Same as LeftContextElementMetaClass but for the connection's To end.
        /// </summary>
        public SMMetaClass RightContextElementMetaClass
        {
            get
            {
                if (Context is RelationInstanceConnectionViewModel)
                    return (Context.To?.Element as RelationalInstanceViewModel)?.SmartModel?.MetaClass;
                else if (Context is ScopeConnectionViewModel)
                    return (Context.To?.Element as ScopedMetaClassViewModel)?.SmartModel?.SMObject;
                else
                    return null;
            }            
        }

        public SMMetaClass RightTargetMetaClass
        {
            get
            {
                if (Context is RelationInstanceConnectionViewModel)
                    return (Context as RelationInstanceConnectionViewModel).ChildMetaClass;
                else if (Context is ScopeConnectionViewModel)
                    return (Context as ScopeConnectionViewModel)?.ScopedConnectionSmartModel?.Child;
                else
                    return null;
            }
            set
            {
                if (Context is RelationInstanceConnectionViewModel)
                    (Context as RelationInstanceConnectionViewModel).ChildMetaClass = value;
                else if (Context is ScopeConnectionViewModel)
                    if ((Context as ScopeConnectionViewModel).ScopedConnectionSmartModel != null)
                    {
                        (Context as ScopeConnectionViewModel).ScopedConnectionSmartModel.Child = value;
                        // Keeps the relation's right target in step with the scoped model's Child,
                        // mirroring the left-hand setter.
                        if ((Context as ScopeConnectionViewModel).ScopedConnectionSmartModel.SMObject is SMRelation)
                            ((Context as ScopeConnectionViewModel).ScopedConnectionSmartModel.SMObject as SMRelation).RightTargetMetaClass = value; 
                    }
            
                Refresh();
            }
        }

        /// <summary>
        /// The smart model Commit logs as changed. For a scope connection this is the scoped
        /// wrapper, not the relation inside it.
        /// </summary>
        public SMObject ContextSmartModel
        {
            get
            {
                if (Context is RelationInstanceConnectionViewModel)
                    return (Context as RelationInstanceConnectionViewModel).SmartModel;
                else if (Context is ScopeConnectionViewModel)
                    return (Context as ScopeConnectionViewModel)?.ScopedConnectionSmartModel;
                else
                    return null;
            }
        }

        /// <summary>
        /// Expects Context to be set, and subscribes only once per call. Calling it twice would run
        /// the handler twice per change.
        /// </summary>
        public void Initialize()
        {
            Context.PropertyChanged += Context_PropertyChanged;
        }

        private void Context_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a new smart model or a toggled UsesRelation can change the ends or the
            // relation, so only these rebuild the three picker lists.
            if (e?.PropertyName == "SmartModel" || e?.PropertyName == "UsesRelation")
            {
                // The lists are updated in place, so the cached collection views stay bound and
                // only need the notifications that Refresh sends.
                UpdatePossibleRelations();
                UpdatePossibleLeftMetaClasses();
                UpdatePossibleRightMetaClasses();
                Refresh();
            }
        }

        /// <summary>
        /// Raises change notifications for every bound property. Reading the lazy views through the
        /// binding may build their lists for the first time.
        /// </summary>
        public override void Refresh()
        {
            NotifyOfPropertyChange(() => IsApplicable);
            //Refresh after the selection changed
            NotifyOfPropertyChange(() => PossibleRelationsView);
            NotifyOfPropertyChange(() => PossibleLeftMetaClassesView);
            NotifyOfPropertyChange(() => PossibleRightMetaClassesView);
            NotifyOfPropertyChange(() => CurrentRelation);
            NotifyOfPropertyChange(() => SelectedValue);
            NotifyOfPropertyChange(() => SelectedLeftMetaClassValue);
            NotifyOfPropertyChange(() => SelectedRightMetaClassValue);
            NotifyOfPropertyChange(() => ValueName);
            NotifyOfPropertyChange(() => ValueDescription);
        }

        #region Relations
        



        /// <summary>
        /// Collects relations compatible with both connection ends and merges them into the
        /// relations picker list without replacing the collection.
        /// </summary>
        protected void UpdatePossibleRelations()
        {
            SMMetaClass left = LeftContextElementMetaClass;
            SMMetaClass right = RightContextElementMetaClass;
            // With no left meta class the list starts empty. A missing right end is passed through
            // as null.
            var compatibleRelations = left?.SortedCompatibleRelations(right) ?? new List<SMRelation>();
            // The working copy is added after removing any soft-equal compatible relation. This
            // keeps one entry for it, even for a freshly created relation that is not yet in the
            // compatible set.
            if (_model != null)
            {
                var inRelations = compatibleRelations.FirstOrDefault(m => m.SoftEquals(_model));
                if (inRelations != null)
                {
                    compatibleRelations.Remove(inRelations);
                }
                compatibleRelations.Add(_model);
            }
            // Existing picker items are kept. Any item that soft-equals a fresh relation is
            // repointed to it, and that relation is taken off the pending list.
            if (_bcRelations != null)
            {
                foreach (PickerItemViewModel item in _bcRelations)
                {
                    SMRelation inRelations = compatibleRelations.FirstOrDefault(m => m.SoftEquals(item.SmartModel));
                    if (inRelations != null)
                    {
                        item.SmartModel = inRelations;
                        compatibleRelations.Remove(inRelations);
                    }
                }
                // Whatever is left has no matching item yet and is appended as a new picker item.
                foreach (SMRelation s in compatibleRelations)
                {
                    PickerItemViewModel pi = new PickerItemViewModel(s, Source.UNKNOWN);
                    _bcRelations.Add(pi);
                }
            }
            else
            {
                // First build: a new collection is filled through the shared conversion service.
                _bcRelations = new BindableCollection<PickerItemViewModel>();
                SmartModelerObjectService.ConvertToPickerItems(compatibleRelations, _bcRelations, Source.UNKNOWN);
            }
        }

        /// <summary>
        /// Cached view over _bcRelations. It is created once, because later updates change the
        /// collection in place.
        /// </summary>
        ICollectionView _cvRelations = null;

        /// <summary>
        /// CollectionView over the relations compatible with both ends of the connection.
        /// </summary>
        public ICollectionView PossibleRelationsView
        {
            get
            {
                if (_cvRelations == null)
                {
                    // The list must exist before the default view is taken, since GetDefaultView
                    // wraps that exact collection instance.
                    UpdatePossibleRelations();
                    _cvRelations = CollectionViewSource.GetDefaultView(_bcRelations);
                }
                return _cvRelations;
            }
        }
 
        #endregion

        #region MetaClasses
        /// <summary>
        /// CollectionView over the left element's metaClass and its ancestors.
        /// </summary>
        public ICollectionView PossibleLeftMetaClassesView
        {
            get
            {
                if (_cvLeftMetaClasses == null)
                {
                    UpdatePossibleLeftMetaClasses();
                    _cvLeftMetaClasses = CollectionViewSource.GetDefaultView(_bcLeftMetaClasses);
                }
                return _cvLeftMetaClasses;
            }
        }

        /// <summary>
        /// Builds the ancestry of the left end's meta class and merges it into the left picker list
        /// in the same keep, repoint and append way as the relations list.
        /// </summary>
        public void UpdatePossibleLeftMetaClasses()
        {
            List<SMMetaClass> curClasses = new List<SMMetaClass>();

            var mc = LeftContextElementMetaClass;
            while (mc != null)
            {
                // Inserting at the front orders the list from the top ancestor down. For example,
                // class A with parent B whose parent is C gives [C, B, A].
                curClasses.Insert(0, mc);
                mc = mc.Parent;
            }
            if (_bcLeftMetaClasses != null)
            {
                foreach (PickerItemViewModel item in _bcLeftMetaClasses)
                {
                    SMMetaClass inCurClasses = curClasses.FirstOrDefault(m => m.SoftEquals(item.SmartModel));
                    if (inCurClasses != null)
                    {
                        item.SmartModel = inCurClasses;
                        curClasses.Remove(inCurClasses);
                    }
                }
                foreach (SMMetaClass s in curClasses)
                {
                    PickerItemViewModel pi = new PickerItemViewModel(s, Source.UNKNOWN);
                    _bcLeftMetaClasses.Add(pi);
                }
            }
            else
            {
                _bcLeftMetaClasses = new BindableCollection<PickerItemViewModel>();
                SmartModelerObjectService.ConvertToPickerItems(curClasses, _bcLeftMetaClasses, Source.UNKNOWN);
            }
        }

        ICollectionView _cvRightMetaClasses = null;

        /// <summary>
        /// CollectionView over the right element's metaClass and its ancestors.
        /// </summary>
        public ICollectionView PossibleRightMetaClassesView
        {
            get
            {
                if (_cvRightMetaClasses == null)
                {
                    UpdatePossibleRightMetaClasses();
                    _cvRightMetaClasses = CollectionViewSource.GetDefaultView(_bcRightMetaClasses);
                }
                return _cvRightMetaClasses;
            }
        }

        /// <summary>
        /// Right-hand twin of UpdatePossibleLeftMetaClasses, walking the To end's meta class
        /// ancestry.
        /// </summary>
        public void UpdatePossibleRightMetaClasses()
        {
            List<SMMetaClass> curClasses = new List<SMMetaClass>();

            var mc = RightContextElementMetaClass;
            while (mc != null)
            {
                curClasses.Insert(0, mc);
                mc = mc.Parent;
            }
            if (_bcRightMetaClasses != null)
            {
                foreach (PickerItemViewModel item in _bcRightMetaClasses)
                {
                    SMMetaClass inCurClasses = curClasses.FirstOrDefault(m => m.SoftEquals(item.SmartModel));
                    if (inCurClasses != null)
                    {
                        item.SmartModel = inCurClasses;
                        curClasses.Remove(inCurClasses);
                    }
                }
                foreach (SMMetaClass s in curClasses)
                {
                    PickerItemViewModel pi = new PickerItemViewModel(s, Source.UNKNOWN);
                    _bcRightMetaClasses.Add(pi);
                }
            }
            else
            {
                _bcRightMetaClasses = new BindableCollection<PickerItemViewModel>();
                SmartModelerObjectService.ConvertToPickerItems(curClasses, _bcRightMetaClasses, Source.UNKNOWN);
            }
        }

        /// <summary>
        /// Cached picker selection for the left target. Null means "derive it from CurrentRelation
        /// on next read".
        /// </summary>
        PickerItemViewModel _selectedLeftMetaClass = null;

        PickerItemViewModel _selectedRightMetaClass = null;

        BindableCollection<PickerItemViewModel> _bcRelations = null;

        BindableCollection<PickerItemViewModel> _bcLeftMetaClasses = null;

        BindableCollection<PickerItemViewModel> _bcRightMetaClasses = null;

        ICollectionView _cvLeftMetaClasses = null;

        public PickerItemViewModel SelectedValue
        {
            get
            {
                PickerItemViewModel returnedValue = null;
                // The selection is not stored. It is the first picker item soft-equal to the
                // working copy, or null when the list is not built or nothing matches.
                returnedValue = _bcRelations?.FirstOrDefault(m => m.SmartModel.SoftEquals(CurrentRelation));
                return returnedValue;
            }
            set
            {
                // Acts only on a real change: clearing a present relation, or choosing one that is
                // not soft-equal to the current copy. Choosing null while nothing is current does
                // nothing.
                if (value?.SmartModel == null && CurrentRelation != null ||
                    value?.SmartModel != null && !value.SmartModel.SoftEquals(CurrentRelation))
                {
                    CurrentRelation = value?.SmartModel as SMRelation;
                    // Picking a relation is applied at once. Commit still needs both meta class
                    // selections to resolve, or the pick is just discarded by ResetSelection.
                    Commit();
                }
            }
        }

        public PickerItemViewModel SelectedLeftMetaClassValue
        {
            get
            {
                // Expects _bcLeftMetaClasses to have been built by the view or by
                // Context_PropertyChanged before this is read.
                if (_selectedLeftMetaClass == null)
                {
                    var currentClass = CurrentRelation?.LeftTargetMetaClass;
                    _selectedLeftMetaClass = _bcLeftMetaClasses.FirstOrDefault(m => m.SmartModel.SoftEquals(currentClass));
                }
                return _selectedLeftMetaClass;
            }
            set
            {
                // Null and the already selected item are ignored, so rebinding the same item does
                // not mark the editor dirty.
                if (value != null && !value.Equals(_selectedLeftMetaClass))
                {
                    _selectedLeftMetaClass = value;
                    // Only the working copy receives the new target. The connection changes on
                    // Commit.
                    if (CurrentRelation != null)
                        CurrentRelation.LeftTargetMetaClass = value.SmartModel as SMMetaClass;
                    IsDirty = true;
                    Refresh();
                }
            }
        }

        public PickerItemViewModel SelectedRightMetaClassValue
        {
            get
            {
                if (_selectedRightMetaClass == null)
                {
                    // Picks the right-hand item matching the working copy's right target, under
                    // the same precondition on the list as the left getter.
                    var currentClass = CurrentRelation?.RightTargetMetaClass;
                    _selectedRightMetaClass = _bcRightMetaClasses.FirstOrDefault(m => m.SmartModel.SoftEquals(currentClass));
                }
                return _selectedRightMetaClass;
            }
            set
            {
                if (value != null && !value.Equals(_selectedRightMetaClass))
                {
                    _selectedRightMetaClass = value;
                    if (CurrentRelation != null)
                        CurrentRelation.RightTargetMetaClass = value.SmartModel as SMMetaClass;
                    IsDirty = true;
                    Refresh();
                }
            }
        }

        #endregion

        /// <summary>
        /// Drops the working copy and both cached selections. The next reads re-clone and re-derive
        /// them from the connection.
        /// </summary>
        public void ResetSelection()
        {
            IsDirty = false;
            _model = null;
            _selectedLeftMetaClass = null;
            _selectedRightMetaClass = null;
            Refresh();
        }

        /// <summary>
        /// Applies the working copy to the connection, then always resets the editor, whether or
        /// not anything was applied.
        /// </summary>
        public void Commit()
        {
            IsDirty = false;

            // Reading through the getters derives the selections from the working copy when none
            // was chosen explicitly.
            PickerItemViewModel lPVM = SelectedLeftMetaClassValue;
            PickerItemViewModel rPVM = SelectedRightMetaClassValue;

            // Nothing is written unless there is a working copy and both selections hold meta
            // classes.
            if (_model != null && lPVM != null && lPVM.SmartModel is SMMetaClass &&
                rPVM != null && rPVM.SmartModel is SMMetaClass)
            {
                //Update link
                SMMetaClass oldParent = LeftTargetMetaClass;
                // The old parent was read from the connection before any write below, so it is
                // still the pre-commit parent.
                SMMetaClass newParent = lPVM.SmartModel as SMMetaClass;

                CurrentRelation.AreDirectDependenciesSpecified = true;
                SmartModelChangeLog changeLog = new SmartModelChangeLog(true);
                // The setter stores the working copy on the connection and raises Refresh.
                RelationOfContext = CurrentRelation;

                changeLog.Add(ContextSmartModel, DependencySet.Instance);
                // The relation leaves the old parent only when the parent really changes, judged
                // by SoftEquals, and that removal is logged.
                if (oldParent != null && !oldParent.SoftEquals(newParent))
                {
                    oldParent.Relations.Remove(CurrentRelation);
                    changeLog.Add(oldParent, DependencyRemoved.Instance);
                }

                // These setters also update the relation's own targets on scope connections.
                LeftTargetMetaClass = lPVM.SmartModel as SMMetaClass;
                RightTargetMetaClass = rPVM.SmartModel as SMMetaClass;

                changeLog.Add(CurrentRelation, DependencySet.Instance);
                // Registers the relation under the new parent, logged after the relation itself.
                newParent.Relations.Add(CurrentRelation);
                changeLog.Add(newParent, DependencyAdded.Instance);

                // All logged changes go to the worksheet of the connection's From element as one
                // queued batch.
                Context.From.Element.Worksheet.QueueChanges(changeLog, true, true);
            }

            ResetSelection();
        }

        /// <summary>
        /// Starts a new relation from clones of both end meta classes and makes it the working
        /// copy. Nothing reaches the connection until Commit. Both end meta classes are expected to
        /// be non-null.
        /// </summary>
        public void Create()
        {
            IsDirty = true;
            SMMetaClass left = LeftContextElementMetaClass.ShallowClone() as SMMetaClass;
            SMMetaClass right = RightContextElementMetaClass.ShallowClone() as SMMetaClass;
            SMRelation relation = left.CreateNewRelation(right);
            relation.AreDirectDependenciesSpecified = true;
            _model = relation;
            Refresh();
        }

        /// <summary>
        /// Creates a relation only when there is none. An existing relation is left as it is.
        /// </summary>
        public void Edit()
        {
            if (CurrentRelation == null)
            {
                Create();
                IsDirty = true;
            }
        }

        /// <summary>
        /// Entry point that just defers to Edit.
        /// </summary>
        public void StartChange()
        {
            Edit();
        }

        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            set
            {
                _isDirty = value;
                NotifyOfPropertyChange(() => IsDirty);
            }
        }

        /// <summary>
        /// Abandons pending edits by discarding the working copy.
        /// </summary>
        public void Cancel()
        {
            ResetSelection();
        }
        /// <summary>
        /// Name of the working copy, or null when there is no relation.
        /// </summary>
        public string ValueName
        {
            get
            {
                SMRelation r = CurrentRelation;
                if (r != null)
                {
                    return r.Name;
                }
                return null;
            }
            set
            {
                // Ensures a relation exists before the name is set, so typing a name on an empty
                // connection creates one.
                Edit();
                SMRelation r = CurrentRelation;
                if (r != null)
                {
                    r.Name = value;
                }
                // Each name change commits at once. Without resolvable meta class selections,
                // Commit applies nothing and the reset drops the new name.
                Commit();

            }
        }

        public string ValueDescription
        {
            get
            {
                SMRelation r = CurrentRelation;
                if (r != null)
                {
                    return r.Description;
                }
                return null;
            }
            set
            {
                // Same create, write and commit sequence as ValueName, applied to the description.
                Edit();
                SMRelation r = CurrentRelation;
                if (r != null)
                {
                    r.Description = value;
                }
                Commit();
            }
        }
    }
}
