/*
 * Describes a project setting known by name and file name, with dummy and enabled flags, restored
 * from a ProjectSettingsProxy.
 */
using CYVIVEX.Data;

namespace CYVIVEX.SmartStudio.Modules.DBConnection
{
    public interface IProjectSetting
    {
        string Name { get; }
        string FileName { get; }
        bool IsDummy { get; set; }
        bool IsEnabled { get; set; }
        /// <summary>
        /// properties to load/save
        /// </summary>
        ProjectSettingsProxy Proxy { get; }

        void ConstructFromProxy(ProjectSettingsProxy proxy);
    }
}
