/*
 * Picks the WPF data template for a graph element by its view model type. Resources are looked up
 * from the container. The checks run in order, and the first type match decides. Anything
 * unmatched, including null or non-element items, falls through to ScopedMetaClassElementTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using DataTemplateSelector = System.Windows.Controls.DataTemplateSelector;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Templates
{
    public class ElementTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;
            var elementVm = item as ElementViewModel;
            if (elementVm != null)
            {
                // Because the checks use "is", a view model deriving from more than one listed
                // type takes the template of the earliest check. New types must be placed with
                // that in mind.
                if (elementVm is ApplicationViewModel)
                    return element.FindResource("ApplicationElementTemplate") as DataTemplate;
                if (elementVm is ContextViewModel)
                    return element.FindResource("ContextElementTemplate") as DataTemplate;
                if (elementVm is QueryViewModel)
                    return element.FindResource("QueryElementTemplate") as DataTemplate;
                if (elementVm is ScopedQueryViewModel)
                    return element.FindResource("ScopedQueryElementTemplate") as DataTemplate;
                if (elementVm is RemarkViewModel)
                    return element.FindResource("RemarkElementTemplate") as DataTemplate;
            }
            // The fallback covers the scoped meta class elements as well as any other item, so a
            // new element type without its own check would show with this template.
            return element.FindResource("ScopedMetaClassElementTemplate") as DataTemplate;
        }
    }
}
