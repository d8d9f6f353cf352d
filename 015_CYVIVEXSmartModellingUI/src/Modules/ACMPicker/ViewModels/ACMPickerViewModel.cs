/*
 * Lists the ACM objects from SmartModelerObjectService.Applications in a picker pane. On the
 * default command it opens an application graph document and drops a clone of the selected object
 * into it. The base picker reads SourceCollection, DisplayName and IconSource, and this class adds
 * the graph step. That step runs after the base default command, and only when
 * CanExecuteDefaultCommand returns true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

using Caliburn.Micro;

using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.UI.Components;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Framework.Services;

namespace CYVIVEX.SmartModelling.UI.Modules.ACMPicker.ViewModels
{
    [Export(typeof(ACMPickerViewModel))]
    public class ACMPickerViewModel : PickerBaseViewModel
    {
        [ImportingConstructor]
        public ACMPickerViewModel(IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
        }

        public override string DisplayName
        {
            get { return "ACM"; }
        }

        protected override System.Collections.IEnumerable SourceCollection
        {
            get
            {
                return SmartModelerObjectService.Applications;
            }
        }

        public override Uri IconSource
        {
            get
            {
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/Application.png", UriKind.Absolute);
            }
        }

        public override void ExecuteDefaultCommand()
        {
            base.ExecuteDefaultCommand();

            var canExecute = CanExecuteDefaultCommand();
            if (canExecute)
            {
                // first we need to get the graph and then copy the object inside the graph
                var view = IoC.Get<ApplicationGraphViewModel>();
                // The worksheet is named after the selected model, so a model named Billing gives
                // a worksheet named Billing.smapp.
                view.WorksheetName = $"{SelectedObject.SmartModel.Name}.smapp";

                // open and activate the graph document
                var shell = IoC.Get<IShell>();
                // The graph is opened as a document before any element is dropped into it.
                shell.OpenDocument(view);

                // find the selected object in the list
                var item = SelectedObject;
                if (item != null)
                {
                    // The element view model gets the clone rather than the picked model, along
                    // with the item's Source, the graph, and 0, 0 as its last two arguments. The
                    // model's runtime type (application, context or scoped meta class) decides
                    // which element type is built, and a model of any other type drops nothing.
                    var so = SelectedObject.SmartModel.Clone();

                    // if item is Application
                    if (item.SmartModel is SMApplication)
                        view.OnElementDropped(new ApplicationViewModel(item.Source, so as SMApplication, view, 0, 0));
                    // if item is Context
                    else if (item.SmartModel is SMContext)
                        view.OnElementDropped(new ContextViewModel(item.Source, so as SMContext, view, 0, 0));
                    // if item is ScopedMetaClass
                    else if (item.SmartModel is SMScopedMetaClass)
                       view.OnElementDropped(new ScopedMetaClassViewModel(item.Source, so as SMScopedMetaClass, view, 0, 0));
                }
            }
        }
    }
}
