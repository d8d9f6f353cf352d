using System;
using System.ComponentModel;

namespace CYVIVEX.SyncHandler
{
    /// <summary>
    /// Holds all sessions-relevant information for use within the SynchronizationHandler
    /// </summary>
    public class SyncHandlerSettings : Library.Interfaces.ISyncHandlerSettings
    {
        /// <summary>
        /// URL of the authentication server
        /// </summary>
        public string AuthServer { get; set; }

        /// <summary>
        /// Port of the authentication service
        /// </summary>
        public int AuthPort { get; set; }

        /// <summary>
        /// Service URL of the authentication service
        /// </summary>
        public string AuthService { get; set; }

        /// <summary>
        /// Context (usually the directory)
        /// </summary>
        public string Context { get; set; }

        /// <summary>
        /// Application name
        /// </summary>
        public string Application { get; set; }

        /// <summary>
        /// Client version name
        /// </summary>
        public Kernel.ClientInfo ClientInfo { get; set; }

        /// <summary>
        /// The path to the content service
        /// </summary>
        public string ContentService { get; set; }

        /// <summary>
        /// The protocol (e.g. http/https) of the content service
        /// </summary>
        public string ContentProtocol { get; set; }

        /// <summary>
        /// The protocol (e.g. http/https) of the authentication service
        /// </summary>
        public string AuthProtocol { get; set; }

        /// <summary>
        /// Normally the IP of the content service
        /// </summary>
        public string ContentServer { get; set; }

        /// <summary>
        /// The port content service
        /// </summary>
        public int ContentPort { get; set; }

        /// <summary>
        /// The IP of the signaling server
        /// </summary>
        public string SignalingServer { get; set; }

        /// <summary>
        /// Connection timeout in seconds
        /// </summary>
        public int ConnectionTimeOut { get; set; } = 300;

        /// <summary>
        /// sets the SyncMode Online or Offline (default if connection are tested OK)
        /// </summary>
        [DefaultValue(Library.Enum.SyncMode.Online)]
        public Library.Enum.SyncMode InitialSyncMode { get; set; }

        /// <summary>
        /// The service config of the content service
        /// </summary>
        [DefaultValue(Library.Enum.ServiceConfig.DotNet)]
        public Library.Enum.ServiceConfig ContentServiceConfig { get; set; }

        /// <summary>
        /// The service config of the authentication service
        /// </summary>
        [DefaultValue(Library.Enum.ServiceConfig.DotNet)]
        public Library.Enum.ServiceConfig AuthServiceConfig { get; set; }
    }
}
