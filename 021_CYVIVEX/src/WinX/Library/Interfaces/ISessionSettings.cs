/*
 * Session settings: stored parameters and two view mode flags.
 */
using CYVIVEX.WinX.Library.Enum;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface ISessionSettings : ISettingsBase
    {
        IParameterStorage StoredParameters { get; set; }

        bool ZoomedInMode { get; set; }

        bool AlternativeViewMode { get; set; }
    }
}
