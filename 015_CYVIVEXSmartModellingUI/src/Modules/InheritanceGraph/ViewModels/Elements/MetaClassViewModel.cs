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
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Modules.Toolbox;
using static CYVIVEX.SmartModelling.Common.CommonAccess;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements
{
    /// <summary>
    /// A meta class in the inheritance graph: hangs off its parent class (input), takes
    /// classifications (input) and leads to its derived classes (output). It lists its meta
    /// properties (own and inherited), and its instances.
    /// </summary>
    [DataContract(IsReference = true)]
    [ToolboxItem(typeof(InheritanceGraphViewModel), "MetaClass", "Classes", "pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Modules/InheritanceGraph/Resources/action_add_16xLG.png")]
    public class MetaClassViewModel : SmartModelViewModel, IInstancesViewModel, IDragable
    {
        private BindableCollection<InstanceViewModel> _instances;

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
            parent.SourceChanged += (sender, e) => OnInputConnectorConnectionChanged(sender, e);
            InputConnectors.Add(parent);
            InputConnectors.Add(new ClassificationConnectorViewModel(this, "CLASSIFICATIONS"));
            OutputConnectors.Add(new ChildrenConnectorViewModel(this, "CHILDREN"));
        }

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
        public List<MetaPropertyViewModel> MetaProperties
        {
            get
            {
                var result = new List<MetaPropertyViewModel>();
                if (SmartModel != null)
                {
                    foreach (var mc2mp in SmartModel.AllMetaProperties())
                    {
                        if (mc2mp.MetaProperty == null)
                            continue;
                        result.Add(new MetaPropertyViewModel { SmartModel = mc2mp.MetaProperty, MC2MP = mc2mp, ParentViewModel = this });
                    }
                }
                return result.OrderBy(p => p.OrderID).ToList();
            }
        }

        /// <summary>
        /// Adds a copy of the meta property at the index; false when the class refuses it.
        /// </summary>
        public bool AddCopyOfMetaProperty(SMMetaProperty metaProperty, int index)
        {
            if (SmartModel == null || metaProperty == null)
                return false;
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
                if (_instances == null)
                {
                    _instances = new BindableCollection<InstanceViewModel>();
                    if (SmartModel != null)
                        _instances.AddRange(SmartModel.Instances.ThreadsafeCopy().Select(i => new InstanceViewModel(Source, this, i, Worksheet)));
                }
                return _instances;
            }
        }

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
            var changes = new SmartModelChangeLog(true);
            if (Source == Source.CYVIVEX_ENVIRONMENT && SmartModel != null)
            {
                var query = SmartModelFactory.CreateQuerySmartModel(Guid.NewGuid(), null, null, null, SmartModel);
                foreach (var instance in SmartModelerObjectService.LoadInstances(query))
                {
                    if (!SmartModel.Instances.Any(i => i.SoftEquals(instance)))
                        SmartModel.Instances.Add(instance);
                    changes.Add(instance, Added.Instance);
                }
                _instances = null;
                NotifyOfPropertyChange(() => Instances);
            }
            return changes;
        }

        #endregion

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

        public override void Refresh()
        {
            base.Refresh();
            NotifyOfPropertyChange(() => MetaProperties);
        }

        public List<Type> DataType
        {
            get { return new List<Type> { typeof(IDragable), GetType() }; }
        }

        public void Remove(object i)
        {
        }

        public override string TypeDescription
        {
            get { return "MetaClass"; }
        }
    }
}
