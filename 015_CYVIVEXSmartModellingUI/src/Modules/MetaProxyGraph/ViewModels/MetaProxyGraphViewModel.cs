/*
 * A worksheet graph for meta proxies, built on the inheritance graph. It supplies its own default
 * name, file extension and icon, turns SMMetaProxy models into MetaProxyViewModel elements and
 * hands every other model to the base. The predicate it returns accepts meta proxies, meta proxy
 * properties and meta classes. New worksheets are fetched from the IoC container and given this
 * graph's Parent. A toolbox drop of a MetaProxyViewModel item creates a new proxy element at the
 * drop point, and any other drop goes to the base Drop.
 */
using System;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Modules.Toolbox.Models;

namespace CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.ViewModels
{
    /// <summary>
    /// The meta proxy graph (.smmpx): meta proxies with their proxy properties, connected to their
    /// parent proxies like classes in the inheritance graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [Export(typeof(MetaProxyGraphViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class MetaProxyGraphViewModel : InheritanceGraphViewModel
    {
        /// <summary>
        /// The base receives null as its second argument, along with every ISmartModelCommand typed
        /// for SMMetaProxy that MEF imports.
        /// </summary>
        [ImportingConstructor]
        public MetaProxyGraphViewModel(IInspectorTool inspectorTool, [ImportMany] ISmartModelCommand<SMMetaProxy>[] externalCommands)
            : base(inspectorTool, null, externalCommands)
        {
        }

        protected override string DefaultName => "MetaProxy";

        protected override string Extension => ".smmpx";

        public override Uri IconSource => new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/Proxy.png");

        protected override ElementViewModel CreateViewModel(SMObject model, Source source)
        {
            // Only meta proxies get the proxy element. An SMMetaClass, for example, falls through
            // to the inheritance graph's own element.
            if (model is SMMetaProxy)
                return new MetaProxyViewModel(source, (SMMetaProxy)model, this);
            return base.CreateViewModel(model, source);
        }

        public override Predicate<SMObject> GetFilterPredicate()
        {
            return model => model is SMMetaProxy || model is SMMetaProxyProperty || model is SMMetaClass;
        }

        protected override WorksheetViewModel GetNewWorksheetInstance(string title)
        {
            // The export is NonShared, so IoC.Get returns a fresh graph here, not this instance.
            var graph = IoC.Get<MetaProxyGraphViewModel>();
            graph.WorksheetName = title;
            // The new worksheet takes this graph's Parent before it is returned.
            graph.Parent = Parent;
            return graph;
        }

        protected override void OnSettingsRequested()
        {
            SmartModelerUIService.NavigateToSettings(typeof(MetaProxyGraphSettingsViewModel));
        }

        public override void Drop(object sender, object data, int index = -1, double x = 0.0, double y = 0.0)
        {
            var toolboxItem = data as ToolboxItem;
            // The as-cast yields null for data that is not a ToolboxItem, and the item type must
            // be exactly MetaProxyViewModel. Anything else, including other toolbox items, goes to
            // base.Drop.
            if (toolboxItem != null && toolboxItem.ItemType == typeof(MetaProxyViewModel))
            {
                // The new element is placed at the drop coordinates and flagged IsNew.
                var elementVM = new MetaProxyViewModel(Source.UNKNOWN, this, x, y) { IsNew = true };
                OnElementDropped(elementVM, true);
                // Returning here keeps base.Drop from handling the same toolbox item a second
                // time.
                return;
            }
            base.Drop(sender, data, index, x, y);
        }
    }
}
