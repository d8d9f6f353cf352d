/*
 * Describes one database connection entry that the UI can inspect, with busy, recent, dummy and
 * enabled flags callers may set, and a proxy holding its saved settings.
 */
using CYVIVEX.Data;
using CYVIVEX.SmartModelling.UI.Common.Interfaces;

namespace CYVIVEX.SmartStudio.Modules.DBConnection
{
    public interface IDBConnection : IInspectableObjectProvider
    {
        string Name { get; }

        bool IsConnected { get; set; }

        bool IsCloudConnection { get; }

        bool IsBusy { get; set; }

        bool IsRecent { get; set; }
        bool IsDummy  { get; set; }
        bool IsEnabled { get; set; }

        /// <summary>
        /// properties to load/save
        /// </summary>
        DBSettingsProxy Proxy { get; }

        /// <summary>
        /// Takes the same proxy type that Proxy returns, so a stored proxy can be handed back in.
        /// </summary>
        void ConstructFromProxy(DBSettingsProxy proxy);
    }
}
