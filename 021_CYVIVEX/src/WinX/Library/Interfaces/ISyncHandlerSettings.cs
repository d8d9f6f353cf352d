using System;

namespace CYVIVEX.WinX.Library.Interfaces
{
    /// <summary>
    /// Auth and content endpoint settings used by Connect.
    /// </summary>
    public interface ISyncHandlerSettings
    {
        /// <summary>
        /// The domain of the authoriztion service return full URI if present
        /// </summary>
        String AuthServer { get; set; }

        /// <summary>
        /// The authorization port. Zero if not needed.
        /// </summary>
        int AuthPort { get; set; }

        /// <summary>
        /// The domain of the content service.
        /// </summary>
        String ContentServer { get; set; }

        /// <summary>
        /// The content port. Zero if not needed.
        /// </summary>
        int ContentPort { get; set; }

        /// <summary>
        /// Scheme used with ContentServer and ContentPort.
        /// </summary>
        String ContentProtocol { get; set; }

        String AuthProtocol { get; set; }
        /// <summary>
        /// Authorization service uri
        /// </summary>
        String AuthService { get; set; }

        /// <summary>
        /// Content Service uri
        /// </summary>
        String ContentService { get; set; }

        /// <summary>
        /// Url of content service
        /// </summary>
        String Context { get; set; }


        String Satellite { get; set; }

        String Application { get; set; }

        /// <summary>
        /// Sync mode applied when a connection is made.
        /// </summary>
        Enum.SyncMode InitialSyncMode { get; set; }

        Enum.ServiceConfig ContentServiceConfig { get; set; }

        int ConnectionTimeOut { get; set; }

    }
}
