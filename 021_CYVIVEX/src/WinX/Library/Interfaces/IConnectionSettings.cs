/*
 * Declares the connection settings: a port, protocol, server and service for authentication and
 * for content, plus application, context, sync mode, content service binding, timeout and the
 * available sync modes.
 */
using CYVIVEX.WinX.Library.Enum;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IConnectionSettings : ISettingsBase
    {
        string Application { get; set; }

        /// <summary>
        /// The ports, sync mode, service binding and timeout are nullable, so each of them can be
        /// left unset.
        /// </summary>
        int? AuthenticationPort { get; set; }
        string AuthenticationProtocol { get; set; }
        string AuthenticationServer { get; set; }
        string AuthenticationService { get; set; }

        int? ContentPort { get; set; }
        string ContentProtocol { get; set; }
        string ContentServer { get; set; }
        string ContentService { get; set; }
        string Context { get; set; }

        SyncMode? SyncMode { get; set; }
        ServiceConfig? ContentServiceConfig { get; set; }

        int? ConnectionTimeOut { get; set; }
        string AvailableSyncModes { get; set; }
    }
}
