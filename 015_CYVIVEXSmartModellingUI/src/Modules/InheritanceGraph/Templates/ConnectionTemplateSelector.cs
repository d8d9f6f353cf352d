/*
 * Supplies the data template for every connection item on the inheritance graph. Whatever the item
 * is, it returns the resource keyed StandardConnectionTemplate, looked up from the container
 * through its resource scopes.
 */
using System.Windows;
using System.Windows.Controls;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.Templates
{
    public class ConnectionTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var containerAsFrameworkElement = container as FrameworkElement;

            var connection = item as ConnectionViewModel;

            return containerAsFrameworkElement.FindResource("StandardConnectionTemplate") as DataTemplate;
        }
    }
}
