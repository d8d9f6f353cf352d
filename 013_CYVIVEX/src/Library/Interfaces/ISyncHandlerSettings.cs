/*
 * Connection setup for sync: server, port, protocol, service name and ServiceConfig, each kept
 * separately for authentication and for content. It also holds context, client information, the
 * application name, the initial sync mode, a connection timeout and a signaling server.
 * ISyncManager.Initialize and the data provider's Initialize both take it.
 */
using CYVIVEX.Kernel;
using CYVIVEX.Library.Enum;
using CYVIVEX.SyncHandler.Enum;

namespace CYVIVEX.Library.Interfaces
{
    public interface ISyncHandlerSettings
    {
        string AuthServer { get; set; }
        int AuthPort { get; set; }
        string ContentServer { get; set; }
        int ContentPort { get; set; }
        string ContentProtocol { get; set; }
        string AuthProtocol { get; set; }
        string AuthService { get; set; }
        ServiceConfig AuthServiceConfig { get; set; }
        string ContentService { get; set; }
        string Context { get; set; }
        ClientInfo ClientInfo { get; set; }
        string Application { get; set; }

        SyncMode InitialSyncMode { get; set; }

        ServiceConfig ContentServiceConfig { get; set; }

        int ConnectionTimeOut { get; set; }

        string SignalingServer { get; set; }
    }
}
