using System;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels
{
    /// <summary>
    /// Event Args for Source Changed Event.
    /// </summary>
    public class SourceChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor that accepts the new connection.
        /// </summary>
        /// <param name="newConnection"></param>
        public SourceChangedEventArgs(ConnectionViewModel newConnection) 
            : this(null, newConnection)
        {
        }

        /// <summary>
        /// Constructor that accepts old and new connection.
        /// </summary>
        /// <param name="oldConnection">Old connection.</param>
        /// <param name="newConnection">New connection.</param>
        public SourceChangedEventArgs(ConnectionViewModel oldConnection, ConnectionViewModel newConnection)
        {
            // Either connection may be null; the one-argument constructor passes null as the old
            // connection, for a connector that had none.
            OldConnection = oldConnection;
            NewConnection = newConnection;
        }

        /// <summary>
        /// Old connection of connector.
        /// </summary>
        public ConnectionViewModel OldConnection { get; set; }

        /// <summary>
        /// New connection of connector.
        /// </summary>
        public ConnectionViewModel NewConnection { get; set; }
    }
}
