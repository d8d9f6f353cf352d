/*
 * Two settable flags, CloseWithoutAsking and IsDirty, for project-tied objects.
 */
namespace CYVIVEX.SmartModelling.UI.Interfaces
{
    using Caliburn.Micro;
    using CYVIVEX.WPF.Gemini.Framework;

    public interface IProjectDependency
    {
        bool CloseWithoutAsking { get; set; }

        bool IsDirty { get; set; }
    }
}
