/*
 * A document exposing read-only customizing, database and kernel version strings, plus the
 * database name.
 */
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.WPF.Gemini.Framework;

namespace CYVIVEX.SmartModelling.UI.Interfaces
{
    public interface IEnvironmentViewModule : IDocument
    {
        string CustomizingVersion { get; }
        string DatabaseName { get; }
        string DatabaseVersion { get; }
        string KernelVersion { get; }
    }
}
