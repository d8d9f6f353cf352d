/*
 * Picks the WPF data template for a graph connection. A ScopeConnectionViewModel gets the
 * ScopeConnectionTemplate resource, and every other item, null included, gets
 * StandardConnectionTemplate. Both are looked up through the container's resource chain.
 */
using System.Windows;
using System.Windows.Controls;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels;
using DataTemplateSelector = System.Windows.Controls.DataTemplateSelector;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Templates
{
    public class ConnectionTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Resources are searched upward from the container, so both template keys must be
            // defined in the container or one of its ancestors.
            FrameworkElement element = container as FrameworkElement;
            var connection = item as Graphs.ViewModels.ConnectionViewModel;

            if (connection != null)
            {
                if (connection is ScopeConnectionViewModel)
                    return element.FindResource("ScopeConnectionTemplate") as DataTemplate;
            }
            return element.FindResource("StandardConnectionTemplate") as DataTemplate;
        }
    }
}
