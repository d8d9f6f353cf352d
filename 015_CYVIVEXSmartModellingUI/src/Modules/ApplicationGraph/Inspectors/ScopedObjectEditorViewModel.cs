/*
 * Inspector editor for an IScopable value, whose navigate request opens the referenced object
 * elsewhere. A meta class gets an inheritance graph document holding that class. A meta property
 * becomes the application's selected object. Any other value, or a null sender, does nothing.
 */
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;
using CYVIVEX.SmartModelling.Common;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Common;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Inspectors
{
    public class ScopedObjectEditorViewModel : EditorBase<IScopable>, ILabelledInspector
    {
        public ScopedObjectEditorViewModel()
        {
        }

        public void RequestNavigate(ScopedObjectEditorViewModel sender)
        {
            if (sender != null)
            {
                if (sender.Value is SMMetaClass smMetaClass)
                {
                    InheritanceGraphViewModel inheritanceGraphViewModel = IoC.Get<InheritanceGraphViewModel>();
                    // The worksheet is named after the class; for example, a class named Order
                    // gives Order.smmeta.
                    inheritanceGraphViewModel.WorksheetName = $"{smMetaClass.Name}.smmeta";

                    IoC.Get<CYVIVEX.WPF.Gemini.Framework.Services.IShell>().OpenDocument(inheritanceGraphViewModel);
                    // Takes the source from the bound property's owner when that owner is a
                    // SmartModelViewModel; otherwise it falls back to UNKNOWN.
                    Modules.Pickers.Source source = (sender.BoundPropertyDescriptor.PropertyOwner as SmartModelViewModel)?.Source ?? Pickers.Source.UNKNOWN;
                    InheritanceGraph.ViewModels.Elements.MetaClassViewModel metaClassViewModel =
                        new InheritanceGraph.ViewModels.Elements.MetaClassViewModel(source, smMetaClass, inheritanceGraphViewModel);

                    // The document is opened first, and then the class element is added as though
                    // it had been dropped onto the graph.
                    inheritanceGraphViewModel.OnElementDropped(metaClassViewModel);
                }
                else if (sender.Value is SMMetaProperty smMetaProperty)
                {
                    InheritanceGraph.ViewModels.Elements.MetaPropertyViewModel metaPropertyViewModel =
                        new InheritanceGraph.ViewModels.Elements.MetaPropertyViewModel();

                    metaPropertyViewModel.SmartModel = sender.Value as SMMetaProperty;
                    // Setting the shared selected object hands the property to whatever observes
                    // SmartModelerUIService.SelectedObject.
                    Services.SmartModelerUIService.SelectedObject = metaPropertyViewModel;
                }
            }
        }
    }
}
