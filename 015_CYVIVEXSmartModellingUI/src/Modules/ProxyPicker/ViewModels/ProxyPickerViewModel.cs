/*
 * Picker tool that lists the meta proxies from SmartModelerObjectService, sorted by Name and then
 * Description. When the default command is allowed, it opens a new meta proxy graph document named
 * after the selected model. It then drops an element wrapping a clone of the selected proxy onto
 * the graph at position 0,0.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Framework.Services;

namespace CYVIVEX.SmartModelling.UI.Modules.ProxyPicker.ViewModels
{
    [Export(typeof(ProxyPickerViewModel))]
    public class ProxyPickerViewModel : PickerBaseViewModel
    {
        public override string DisplayName => "MetaProxies";

        protected override IEnumerable SourceCollection => SmartModelerObjectService.MetaProxies;

        public override Uri IconSource => new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/Proxy.png");

        public override void ExecuteDefaultCommand()
        {
            // The base behaviour runs before the check, so it happens even when this override then
            // stops.
            base.ExecuteDefaultCommand();

            var canExecute = CanExecuteDefaultCommand();
            if (!canExecute) return;

            var graphVM = IoC.Get<Modules.MetaProxyGraph.ViewModels.MetaProxyGraphViewModel>();
            // A model named "Order" gives the worksheet name "Order.smmpx". The document is opened
            // before the drop, so the element lands on an opened graph.
            graphVM.WorksheetName = $"{SelectedObject.SmartModel.Name}.smmpx";
            IoC.Get<IShell>().OpenDocument(graphVM);

            graphVM.OnElementDropped(new MetaProxyViewModel(SelectedObject.Source,
                SelectedObject.SmartModel.Clone() as SMMetaProxy, graphVM, 0d, 0d), true, null);
        }

        protected override void OnCollectionViewInitialized(ICollectionView view)
        {
            // Sort descriptions apply in order, so Description only breaks ties between equal
            // names. They are added before the base call sees the view.
            view.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            view.SortDescriptions.Add(new SortDescription("Description", ListSortDirection.Ascending));
            base.OnCollectionViewInitialized(view);
        }
    }
}
