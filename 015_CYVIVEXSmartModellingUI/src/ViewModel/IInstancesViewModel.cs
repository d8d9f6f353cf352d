/*
 * Extends ISmartModelViewModel with a meta class and its bindable instance view models.
 * AddInstance and RemoveInstance take a mergeLocal flag that defaults to false, and LoadInstances
 * returns a SmartModelChangeLog.
 */
namespace CYVIVEX.SmartModelling.UI.ViewModel
{
    using Caliburn.Micro;
    using CYVIVEX.SmartModelling.Common.Models;
    using CYVIVEX.SmartModelling.Common.SmartModels;
    using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;

    public interface IInstancesViewModel : ISmartModelViewModel
    {
        BindableCollection<InstanceViewModel> Instances { get; }

        void AddInstance(InstanceViewModel ivm, bool mergeLocal = false);

        void RemoveInstance(InstanceViewModel element, bool mergeLocal = false);

        SMMetaClass MetaClass { get; }

        SmartModelChangeLog LoadInstances();
    }
}
