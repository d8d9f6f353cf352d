/*
 * Picks the data template for a setting row by its view model type. It returns
 * StringSettingTemplate or BooleanSettingTemplate, found as resources from the container upward.
 * Any other item gets null, which leaves template choice to WPF. The container must be a
 * FrameworkElement for the lookup.
 */
using System.Windows;
using System.Windows.Controls;
using CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.ViewModels;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Templates
{
    public class SettingTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var fe = container as FrameworkElement;
            var vmItem = item as ViewModelBase;

            if(vmItem is StringSettingViewModel)
                return fe.FindResource("StringSettingTemplate") as DataTemplate;
            else if(vmItem is BooleanSettingViewModel)
                return fe.FindResource("BooleanSettingTemplate") as DataTemplate;

            return null;
        }
    }
}
