/*
 * An instance view model reduced to its read-only, bindable Properties collection.
 */
namespace CYVIVEX.SmartModelling.UI.ViewModel
{
    using Caliburn.Micro;
    using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;

    public interface IInstanceViewModel
    {
        BindableCollection<PropertyViewModel> Properties { get; }
    }
}
