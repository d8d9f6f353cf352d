/*
 * Picks a data template for each deployable by its type, looking up the keyed template with
 * FindResource from the container upward, which throws if the key is missing.
 */
using System.Windows;
using System.Windows.Controls;
using CYVIVEX.SmartStudio.Modules.EnvironmentEditor.ViewModels;
using CYVIVEX.SmartStudio.Modules.WebServices.ViewModels;

namespace CYVIVEX.SmartStudio.Modules.WebServices.Templates
{
	public class ServiceTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			FrameworkElement elemnt = container as FrameworkElement;
			DeployableViewModel t = item as DeployableViewModel;
			if (item is WebServiceViewModel)
			{
				// The IsContentService flag, not the subclass, splits web services between the
				// content and auth templates.
				if ((item as WebServiceViewModel).IsContentService)
					return elemnt.FindResource("ContentWebServiceTemplate") as DataTemplate;
				else
					return elemnt.FindResource("AuthWebServiceTemplate") as DataTemplate;
			}
			else if (item is ExternalAccessViewModel)
				return elemnt.FindResource("SecurityServiceTemplate") as DataTemplate;
			else
				return elemnt.FindResource("MiscServiceTemplate") as DataTemplate;


		}
	}
}
