/*
 * Wraps an SMMetaClass as a graph element with connectors for its parent, its classifications and
 * its children. MetaProperties and Classifications are rebuilt from the model on each read, and
 * Refresh re-announces them; instances are cached in _instances until LoadInstances clears the
 * cache. Adding or removing an instance changes the model directly and queues a
 * SmartModelChangeLog on the worksheet. Dropped meta properties and classifications, removals and
 * exemptions run instead as actions on the active document's undo/redo manager, and each action is
 * handed Refresh so the element redraws after do and undo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.Actions;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Modules.Toolbox;
using static CYVIVEX.SmartModelling.Common.CommonAccess;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements
{
    /// <summary>
    /// A meta class in the inheritance graph: hangs off its parent class (input), takes
    /// classifications (input) and leads to its derived classes (output). It lists its meta
    /// properties (own and inherited), its classifications and its instances; meta properties and
    /// classifications dropped on it are added to its class.
    /// </summary>
    [DataContract(IsReference = true)]
    [ToolboxItem(typeof(InheritanceGraphViewModel), "MetaClass", "Classes", "pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Modules/InheritanceGraph/Resources/action_add_16xLG.png")]
    public class MetaClassViewModel : SmartModelViewModel, IInstancesViewModel, IDragable, IDropable
    {
        /// <summary>
        /// Cache behind Instances; null means it is rebuilt from SmartModel.Instances on the next
        /// read.
        /// </summary>
        private BindableCollection<InstanceViewModel> _instances;

        /// <summary>
        /// A new class from the toolbox gets a fresh Guid, empty strings and a null last argument
        /// for the factory.
        /// </summary>
        public MetaClassViewModel(Source source, WorksheetViewModel graph, double x, double y)
            : base(source, graph, x, y)
        {
            SmartModel = SmartModelFactory.CreateMetaClassSmartModel(Guid.NewGuid(), "", "", "", null);
        }

        public MetaClassViewModel(Source source, SMMetaClass metaClass, WorksheetViewModel graph, double x = 0, double y = 0)
            : base(source, graph, x, y)
        {
            SmartModel = metaClass;
        }

        public override void Initialize()
        {
            base.Initialize();
            IsVisible = true;
            var parent = new ParentConnectorViewModel(this, "PARENT");
            // Only the parent connector forwards its source changes to
            // OnInputConnectorConnectionChanged; the classification connector is not subscribed.
            parent.SourceChanged += (sender, e) => OnInputConnectorConnectionChanged(sender, e);
            InputConnectors.Add(parent);
            InputConnectors.Add(new ClassificationConnectorViewModel(this, "CLASSIFICATIONS"));
            OutputConnectors.Add(new ChildrenConnectorViewModel(this, "CHILDREN"));
        }

        /// <summary>
        /// Hides the base SmartModel and yields null when the base model is not an SMMetaClass,
        /// which is why the members below check for null.
        /// </summary>
        public new SMMetaClass SmartModel
        {
            get { return base.SmartModel as SMMetaClass; }
            set { base.SmartModel = value; }
        }

        public SMMetaClass MetaClass
        {
            get { return SmartModel; }
        }

        /// <summary>
        /// The class's meta properties (inherited ones included), in their order.
        /// </summary>
        public virtual List<MetaPropertyViewModel> MetaProperties
        {
            get
            {
                var result = new List<MetaPropertyViewModel>();
                if (SmartModel != null)
                {
                    // AllMetaProperties also yields inherited links; a link with no MetaProperty
                    // is skipped rather than shown empty.
                    foreach (var mc2mp in SmartModel.AllMetaProperties())
                    {
                        if (mc2mp.MetaProperty == null)
                            continue;
                        result.Add(new MetaPropertyViewModel { SmartModel = mc2mp.MetaProperty, MC2MP = mc2mp, ParentViewModel = this });
                    }
                }
                // OrderBy is stable, so links with equal OrderID keep the order AllMetaProperties
                // gave them: OrderIDs 2, 1, 1 come out as the two 1s in their first order, then
                // the 2.
                return result.OrderBy(p => p.OrderID).ToList();
            }
        }

        /// <summary>
        /// The classifications the class implements itself.
        /// </summary>
        public List<ClassificationItemViewModel> Classifications
        {
            get
            {
                var result = new List<ClassificationItemViewModel>();
                if (SmartModel != null)
                    result.AddRange(SmartModel.Classifications.ThreadsafeCopy().Select(c => new ClassificationItemViewModel(c, this)));
                return result;
            }
        }

        /// <summary>
        /// Adds a copy of the meta property at the index; false when the class refuses it.
        /// </summary>
        public bool AddCopyOfMetaProperty(SMMetaProperty metaProperty, int index)
        {
            if (SmartModel == null || metaProperty == null)
                return false;
            // The model decides whether the copy is added; Refresh runs only on success so the
            // listed properties show the new one.
            var added = SmartModel.AddCopyOfMetaProperty(metaProperty, index);
            if (added)
                Refresh();
            return added;
        }

        #region Instances

        public BindableCollection<InstanceViewModel> Instances
        {
            get
            {
                // Built once from the model; later reads return the same collection until
                // LoadInstances sets the field back to null.
                if (_instances == null)
                {
                    _instances = new BindableCollection<InstanceViewModel>();
                    if (SmartModel != null)
                        _instances.AddRange(SmartModel.Instances.ThreadsafeCopy().Select(i => new InstanceViewModel(Source, this, i, Worksheet)));
                }
                return _instances;
            }
        }

        /// <summary>
        /// Adds the instance to the model and to the cached list and points it at this worksheet.
        /// It then queues DependencyAdded for the class and Added for the instance; with no
        /// worksheet the change log is not queued.
        /// </summary>
        public void AddInstance(InstanceViewModel ivm, bool mergeLocal = false)
        {
            SmartModel.Instances.Add(ivm.SmartModel);
            ivm.Worksheet = Worksheet;
            Instances.Add(ivm);
            var changes = new SmartModelChangeLog(true);
            changes.Add(SmartModel, DependencyAdded.Instance);
            changes.Add(ivm.SmartModel, Added.Instance);
            Worksheet?.QueueChanges(changes, mergeLocal);
        }

        /// <summary>
        /// Mirrors AddInstance, logging DependencyRemoved for the class and Removed for the
        /// instance.
        /// </summary>
        public void RemoveInstance(InstanceViewModel element, bool mergeLocal = false)
        {
            SmartModel.Instances.Remove(element.SmartModel);
            Instances.Remove(element);
            var changes = new SmartModelChangeLog(true);
            changes.Add(SmartModel, DependencyRemoved.Instance);
            changes.Add(element.SmartModel, Removed.Instance);
            Worksheet?.QueueChanges(changes, mergeLocal);
        }

        /// <summary>
        /// Reads the class's instances from the environment (only for classes from there).
        /// </summary>
        public SmartModelChangeLog LoadInstances()
        {
            // Returned empty for classes that are not from the environment or that have no model.
            var changes = new SmartModelChangeLog(true);
            if (Source == Source.CYVIVEX_ENVIRONMENT && SmartModel != null)
            {
                // The query is built around this class with a fresh Guid; its other arguments are
                // null.
                var query = SmartModelFactory.CreateQuerySmartModel(Guid.NewGuid(), null, null, null, SmartModel);
                foreach (var instance in SmartModelerObjectService.LoadInstances(query))
                {
                    // SoftEquals keeps an instance that is already listed from being added twice,
                    // but every loaded instance is still logged as Added.
                    if (!SmartModel.Instances.Any(i => i.SoftEquals(instance)))
                        SmartModel.Instances.Add(instance);
                    changes.Add(instance, Added.Instance);
                }
                // Clearing the cache makes the notified Instances getter rebuild from the updated
                // model.
                _instances = null;
                NotifyOfPropertyChange(() => Instances);
            }
            return changes;
        }

        #endregion

        /// <summary>
        /// After the base details, logs as Added each own meta property link together with its meta
        /// property, then each classification. It reads SmartModel.MetaProperties here, not
        /// AllMetaProperties.
        /// </summary>
        protected override async Task InternalLoadExtendedDetails(SmartModelChangeLog changes, CancellationToken? cancelToken)
        {
            await base.InternalLoadExtendedDetails(changes, cancelToken);
            if (SmartModel == null)
                return;
            foreach (var mc2mp in SmartModel.MetaProperties.ThreadsafeCopy())
            {
                changes.Add(mc2mp, Added.Instance);
                changes.Add(mc2mp.MetaProperty, Added.Instance);
            }
            foreach (var classification in SmartModel.Classifications.ThreadsafeCopy())
                changes.Add(classification, Added.Instance);
        }

        /// <summary>
        /// The list getters build new objects on each read, so notifying is how the view sees model
        /// changes.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            NotifyOfPropertyChange(() => MetaProperties);
            NotifyOfPropertyChange(() => Classifications);
        }

        public List<Type> DataType
        {
            // Lists IDragable and the runtime type, so a subclass such as ClassificationViewModel
            // reports its own type.
            get { return new List<Type> { typeof(IDragable), GetType() }; }
        }

        public void Remove(object i)
        {
        }

        #region IDropable

        Type IDropable.DataType
        {
            // The IDropable view accepts any IDragable; it is separate from the public DataType
            // list above.
            get { return typeof(IDragable); }
        }

        string IDropable.DataFormat
        {
            get { return null; }
        }

        /// <summary>
        /// Meta properties from the property picker or the toolbox; classifications from the picker
        /// on a class (not on a classification).
        /// </summary>
        public virtual bool PostCheckData(object data)
        {
            // For example, a picker item holding an SMClassification passes on a class element but
            // fails on a ClassificationViewModel. Any other data gives a null model and fails
            // unless it is a MetaPropertyViewModel.
            var model = DroppedModel(data);
            return data is MetaPropertyViewModel || model is SMMetaProperty || (model is SMClassification && !(this is ClassificationViewModel));
        }

        public void TargetLeft()
        {
        }

        /// <summary>
        /// Adds the dropped meta property at the index or implements the dropped classification,
        /// each as an undoable action of the active document.
        /// </summary>
        public virtual void Drop(object sender, object data, int index = -1, double x = 0, double y = 0)
        {
            // Drop re-checks the data itself, so a caller that skips PostCheckData cannot reach
            // the casts below with other data.
            if (!PostCheckData(data))
                return;
            var model = DroppedModel(data);
            var undoRedo = IoC.Get<IShell>().ActiveItem.UndoRedoManager;
            if (model is SMClassification)
                undoRedo.ExecuteAction(new ImplementClassification(Worksheet as GraphViewModel, this, (SMClassification)model, Refresh));
            else
                undoRedo.ExecuteAction(new AddMetaProperty(Worksheet as GraphViewModel, this, (SMMetaProperty)model, index, Refresh));
        }

        private static SMObject DroppedModel(object data)
        {
            // The picker item's model is taken first; otherwise the meta property view model's
            // model is used, and any other data yields null.
            return (data as PickerItemViewModel)?.SmartModel ?? (data as MetaPropertyViewModel)?.SmartModel;
        }

        /// <summary>
        /// Takes the class's own meta property off it (delete: marks its link deleted), undoable.
        /// </summary>
        public virtual void RemoveOwnMetaProperty(MetaPropertyViewModel property, bool delete)
        {
            // Inherited properties are left alone here. The index handed to the action is that of
            // the own link in SmartModel.MetaProperties.
            if (property.IsInherited || SmartModel == null)
                return;
            var index = SmartModel.MetaProperties.IndexOf(property.MC2MP);
            var undoRedo = IoC.Get<IShell>().ActiveItem.UndoRedoManager;
            if (delete)
                undoRedo.ExecuteAction(new DeleteMetaProperty(Worksheet as GraphViewModel, this, property.SmartModel, index, Refresh));
            else
                undoRedo.ExecuteAction(new RemoveMetaProperty(Worksheet as GraphViewModel, this, property.SmartModel, index, Refresh));
        }

        /// <summary>
        /// Exempts the class from the classification, undoable.
        /// </summary>
        public void Exempt(SMClassification classification)
        {
            // Reached from ClassificationItemViewModel.RemoveFromClass through the item's owner.
            IoC.Get<IShell>().ActiveItem.UndoRedoManager.ExecuteAction(
                new ExemptClassification(Worksheet as GraphViewModel, this, classification, Refresh));
        }

        #endregion

        public override string TypeDescription
        {
            get { return "MetaClass"; }
        }
    }
}
