using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.Actions;
using CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Modules.Toolbox;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements
{
    /// <summary>
    /// A meta proxy (the mapping of a meta class to an external system) with its proxy properties.
    /// Its element lists them; proxy properties dropped on it are added to the proxy.
    /// </summary>
    [DataContract(IsReference = true)]
    [ToolboxItem(typeof(MetaProxyGraphViewModel), "MetaProxy", "Proxies", "pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Modules/InheritanceGraph/Resources/action_add_16xLG.png")]
    public class MetaProxyViewModel : MetaClassViewModel
    {
        public MetaProxyViewModel(Source source, WorksheetViewModel graph, double x, double y)
            : base(source, new SMMetaProxy { UBIKID = Guid.NewGuid(), Name = "", Namespace = "", Description = "", AreDirectDependenciesSpecified = true }, graph, x, y)
        {
        }

        public MetaProxyViewModel(Source source, SMMetaProxy metaProxy, WorksheetViewModel graph, double x = 0, double y = 0)
            : base(source, metaProxy, graph, x, y)
        {
        }

        public new SMMetaProxy SmartModel
        {
            get { return base.SmartModel as SMMetaProxy; }
            set { base.SmartModel = value; }
        }

        public List<MetaProxyPropertyViewModel> MetaProxyProperties
        {
            get
            {
                var result = new List<MetaProxyPropertyViewModel>();
                if (SmartModel != null)
                    result.AddRange(SmartModel.MetaProxyProperties.ThreadsafeCopy().Select(p => new MetaProxyPropertyViewModel { SmartModel = p, ParentViewModel = this }));
                return result;
            }
        }

        /// <summary>
        /// The element lists the proxy's properties, not its class's meta properties.
        /// </summary>
        public override List<MetaPropertyViewModel> MetaProperties
        {
            get { return MetaProxyProperties.Cast<MetaPropertyViewModel>().ToList(); }
        }

        /// <summary>
        /// Adds a copy of the proxy property at the index; false when the proxy refuses it.
        /// </summary>
        public bool AddCopyOfMetaProxyProperty(SMMetaProxyProperty property, int index)
        {
            if (SmartModel == null || property == null)
                return false;
            var added = SmartModel.AddCopyOfMetaProxyProperty(property, index);
            if (added)
                Refresh();
            return added;
        }

        /// <summary>
        /// Meta proxy properties from the toolbox.
        /// </summary>
        public override bool PostCheckData(object data)
        {
            return data is MetaProxyPropertyViewModel;
        }

        /// <summary>
        /// Adds the dropped proxy property (a new one from the toolbox) at the index, undoable.
        /// </summary>
        public override void Drop(object sender, object data, int index = -1, double x = 0, double y = 0)
        {
            if (PostCheckData(data))
                IoC.Get<IShell>().ActiveItem.UndoRedoManager.ExecuteAction(new AddMetaProxyProperty(Worksheet as GraphViewModel, this,
                    ((MetaProxyPropertyViewModel)data).SmartModel, index, Refresh));
        }

        /// <summary>
        /// Takes the proxy property off the proxy (delete: marks it deleted), undoable.
        /// </summary>
        public override void RemoveOwnMetaProperty(MetaPropertyViewModel property, bool delete)
        {
            var proxyProperty = (property as MetaProxyPropertyViewModel)?.SmartModel;
            if (proxyProperty == null || SmartModel == null)
                return;
            var index = SmartModel.MetaProxyProperties.IndexOf(proxyProperty);
            var undoRedo = IoC.Get<IShell>().ActiveItem.UndoRedoManager;
            if (delete)
                undoRedo.ExecuteAction(new DeleteMetaProxyProperty(Worksheet as GraphViewModel, this, proxyProperty, index, Refresh));
            else
                undoRedo.ExecuteAction(new RemoveMetaProxyProperty(Worksheet as GraphViewModel, this, proxyProperty, index, Refresh));
        }

        public override void Refresh()
        {
            base.Refresh();
            NotifyOfPropertyChange(() => MetaProxyProperties);
        }

        public override string TypeDescription
        {
            get { return "MetaProxy"; }
        }
    }
}
