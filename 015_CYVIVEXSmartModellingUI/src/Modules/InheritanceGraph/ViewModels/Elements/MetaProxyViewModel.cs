using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;
using CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.WPF.Gemini.Modules.Toolbox;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements
{
    /// <summary>
    /// A meta proxy (the mapping of a meta class to an external system) with its proxy properties.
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
