using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Actions;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Modules.Toolbox;
using static CYVIVEX.SmartModelling.Common.CommonAccess;
using CYVIVEX.SmartModelling.UI.Services;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements
{
    /// <summary>
    /// A scope of a meta class in a context: hangs off its context or parent scope (input), takes
    /// classifications (input) and leads to its child scopes (output). It lists the scoped forms of
    /// its class's properties; meta properties dropped on it are scoped there.
    /// </summary>
    [DataContract(IsReference = true)]
    [ToolboxItem(typeof(ApplicationGraphViewModel), "Scoped MetaClass"
        , "ACM", "pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Modules/InheritanceGraph/Resources/action_add_16xLG.png")]
    public class ScopedMetaClassViewModel : ScopedElementViewModel<SMScopedMetaClass, SMMetaClass>, IDragable, IDropable
    {
        private bool _hasRecursiveConnection;

        public ScopedMetaClassViewModel(Source source, ApplicationGraphViewModel relationGraph, double x, double y)
            : base(source, relationGraph, x, y)
        {
            SmartModel = SmartModelFactory.CreateScopedMetaClassSmartModel(SmartModelFactory.CreateMetaClassSmartModel(Guid.NewGuid(), "", "", "", null));
        }

        public ScopedMetaClassViewModel(Source source, SMScopedMetaClass scope, ApplicationGraphViewModel relationGraph, double x = 0, double y = 0)
            : base(source, relationGraph, x, y)
        {
            SmartModel = scope;
        }

        public override void Initialize()
        {
            base.Initialize();
            IsVisible = true;
            var parent = new ParentConnectorViewModel(this, "-->");
            parent.SourceChanged += (sender, e) => OnInputConnectorConnectionChanged(sender, e);
            InputConnectors.Add(parent);
            InputConnectors.Add(new ClassificationConnectorViewModel(this, "CLASSIFICATIONS"));
            OutputConnectors.Add(new ChildrenConnectorViewModel(this, "-->"));
        }

        public new SMScopedMetaClass SmartModel
        {
            get { return base.SmartModel as SMScopedMetaClass; }
            set { base.SmartModel = value; }
        }

        /// <summary>
        /// The scope is connected to itself (a recursive scope path).
        /// </summary>
        public bool HasRecursiveConnection
        {
            get { return _hasRecursiveConnection || SelfReference != null; }
            set
            {
                _hasRecursiveConnection = value;
                NotifyOfPropertyChange(() => HasRecursiveConnection);
            }
        }

        /// <summary>
        /// The context's connection that leads from the scope back to itself, if any.
        /// </summary>
        [DataMember]
        public SMScopedConnection SelfReference { get; set; }

        public bool HasClassificationConnection(ClassificationViewModel classification)
        {
            return InputConnectors.OfType<ClassificationConnectorViewModel>().SelectMany(c => c.Connections).Any(c => c.From?.Element == classification);
        }

        /// <summary>
        /// The scoped forms of the class's properties.
        /// </summary>
        public List<ScopedMetaPropertyViewModel> ScopedProperties
        {
            get
            {
                var result = new List<ScopedMetaPropertyViewModel>();
                if (SmartModel != null)
                    result.AddRange(SmartModel.ScopedProperties.ThreadsafeCopy().Select(p => new ScopedMetaPropertyViewModel { SmartModel = p, ParentViewModel = this }));
                return result;
            }
        }

        /// <summary>
        /// Adds the scoped form of the meta property at the index (or at the end); false when the
        /// scope already holds it.
        /// </summary>
        public bool AddCopyOfMetaProperty(SMMetaProperty metaProperty, int index)
        {
            if (SmartModel == null || metaProperty == null || SmartModel.ScopeProperty(metaProperty) != null)
                return false;
            var scoped = SmartModelFactory.CreateScopedMetaPropertySmartModel(metaProperty, SmartModel);
            if (index < 0 || index > SmartModel.ScopedProperties.Count)
                SmartModel.ScopedProperties.Add(scoped);
            else
                SmartModel.ScopedProperties.Insert(index, scoped);
            Refresh();
            return true;
        }

        protected override async Task InternalLoadExtendedDetails(SmartModelChangeLog changes, CancellationToken? cancelToken)
        {
            await base.InternalLoadExtendedDetails(changes, cancelToken);
            var metaClass = SmartModel?.SMObject;
            if (metaClass != null)
            {
                if (!metaClass.AreExtendedDetailsSpecified)
                    SmartModel.SMObject = SmartModelerObjectService.LoadDetails(metaClass, Source) ?? metaClass;
                changes.Add(SmartModel.SMObject, Added.Instance);
            }
        }

        public override void Refresh()
        {
            base.Refresh();
            NotifyOfPropertyChange(() => ScopedProperties);
            NotifyOfPropertyChange(() => HasRecursiveConnection);
        }

        public List<Type> DataType
        {
            get { return new List<Type> { typeof(IDragable), GetType() }; }
        }

        public void Remove(object i)
        {
        }

        #region IDropable

        Type IDropable.DataType
        {
            get { return typeof(IDragable); }
        }

        string IDropable.DataFormat
        {
            get { return null; }
        }

        /// <summary>
        /// Meta properties from the property picker, scoped meta properties from the toolbox.
        /// </summary>
        public bool PostCheckData(object data)
        {
            return data is ScopedMetaPropertyViewModel || (data as PickerItemViewModel)?.SmartModel is SMMetaProperty;
        }

        public void TargetLeft()
        {
        }

        /// <summary>
        /// Scopes the dropped meta property here (a new one from the toolbox), undoable.
        /// </summary>
        public void Drop(object sender, object data, int index = -1, double x = 0, double y = 0)
        {
            if (PostCheckData(data))
                IoC.Get<IShell>().ActiveItem.UndoRedoManager.ExecuteAction(new AddScopedMetaProperty(Worksheet as GraphViewModel, this,
                    (data as PickerItemViewModel)?.SmartModel as SMMetaProperty, index, RefreshElement));
        }

        /// <summary>
        /// Takes the scoped property out of this scope, undoable.
        /// </summary>
        public void RemoveScopedProperty(ScopedMetaPropertyViewModel property)
        {
            var index = SmartModel.ScopedProperties.IndexOf(property.SmartModel);
            IoC.Get<IShell>().ActiveItem.UndoRedoManager.ExecuteAction(
                new RemoveScopedMetaProperty(Worksheet as GraphViewModel, this, property.SmartModel, index, RefreshElement));
        }

        private static void RefreshElement(ElementViewModel element, ElementViewModel parent, int index)
        {
            element.Refresh();
        }

        #endregion

        public override string TypeDescription
        {
            get { return "Scope"; }
        }
    }
}
