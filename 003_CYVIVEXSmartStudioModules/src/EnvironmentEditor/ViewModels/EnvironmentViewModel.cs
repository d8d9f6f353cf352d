using System.ComponentModel.Composition;
using CYVIVEX.Kernel;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Framework;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentEditor.ViewModels
{
    /// <summary>
    /// The environment document: the versions and the database of the connected environment
    /// (SmartModelerObjectService.CYVIVEXEnvironment). It closes with the environment.
    /// </summary>
    [Export(typeof(IEnvironmentViewModule)), PartCreationPolicy(CreationPolicy.Shared)]
    public class EnvironmentViewModel : WPF.Gemini.Framework.Document, IEnvironmentViewModule, IEnvironmentDependency
    {
        public EnvironmentViewModel()
        {
            DisplayName = "Environment";
        }

        private static CYVIVEXEnvironment Environment
        {
            get { return SmartModelerObjectService.CYVIVEXEnvironment; }
        }

        public string CustomizingVersion
        {
            get { return Environment?.CustomizingManager?.CurrentCustomizingVersionText; }
        }

        public string DatabaseName
        {
            get { return Environment?.DataFactory?.DataProvider?.DatabaseName; }
        }

        public string DatabaseVersion
        {
            get { return Environment?.DataBaseVersion?.ToString(); }
        }

        public string KernelVersion
        {
            get { return Environment?.KernelVersion?.ToString(); }
        }

        public bool CloseWithoutAsking { get; set; }
    }
}
