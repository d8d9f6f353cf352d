/*
 * Session settings: stored key-value parameters plus flags for zoomed-in and alternative view
 * modes.
 */
namespace CYVIVEX.Library.Interfaces
{
    public interface ISessionSettings : ISettingsBase
    {
        IParameterStorage StoredParameters { get; set; }

        bool ZoomedInMode { get; set; }

        bool AlternativeViewMode { get; set; }
    }
}
