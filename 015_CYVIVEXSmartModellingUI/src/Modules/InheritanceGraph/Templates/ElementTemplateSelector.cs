/*
 * Chooses which data template draws each element on the inheritance graph, looked up by resource
 * key from the container. Remarks and classifications get their own templates. Everything else
 * gets the meta class template, including items that are not ElementViewModel instances and null.
 */
using System.Windows;
using System.Windows.Controls;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.Templates
{
    public class ElementTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var containerAsFrameworkElement = container as FrameworkElement;

            var element = item as ElementViewModel;
            if (element != null)
            {
                // The order of the type checks decides the template when a view model matches more
                // than one of these types.
                if (element is RemarkViewModel)
                    return containerAsFrameworkElement.FindResource("RemarkElementTemplate") as DataTemplate;
                if (element is ClassificationViewModel)
                    return containerAsFrameworkElement.FindResource("ClassificationElementTemplate") as DataTemplate;
            }

            // Fallback for any item that is neither a remark nor a classification.
            return containerAsFrameworkElement.FindResource("MetaClassElementTemplate") as DataTemplate;
        }
    }
}
