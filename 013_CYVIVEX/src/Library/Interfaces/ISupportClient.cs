using System;

namespace CYVIVEX.Library.Interfaces
{
    /// <summary>
    /// Passes the new state, true when initialized and false after Disconnect.
    /// </summary>
    public delegate void SupportClientInitializationChanged(bool initialized);

    /// <summary>
    /// Client for a remote support session over a signaling server.
    /// </summary>
    public interface ISupportClient
    {
        /// <summary>
        /// Call state of the current support session.
        /// </summary>
        ICallContext CallContext { get; }

        /// <summary>
        /// Indicts whether Disconnect() has been called successfully, rendering
        /// this instance uninitialized and "forgotten".
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Raised when IsInitialized changes, for example after Disconnect.
        /// </summary>
        event SupportClientInitializationChanged InitializationChanged;

        /// <summary>
        /// Try to login to a remote support server and create a SupportSession
        /// </summary>
        /// <param name="loginArgs"></param>
        /// <param name="signalingServerUri"></param>
        void StartClient(IRemoteSupportLoginArgs loginArgs, Uri signalingServerUri);
        
        /// <summary>
        /// Terminates an existing session.
        /// </summary>
        void Disconnect();
    }
}
