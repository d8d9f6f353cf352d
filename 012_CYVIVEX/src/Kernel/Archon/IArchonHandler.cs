using System;

namespace CYVIVEX.Archon
{
    /// <summary>
    /// Client of the licence server through which the session manager registers, looks up and
    /// removes the licensed sessions of a login on a device.
    /// </summary>
    public interface IArchonHandler
    {
        /// <summary>
        /// Registers a session; true with the licence number and its expiry when the server grants one.
        /// </summary>
        bool TryPostSession(string login, string device, out string license, out DateTime expireTS);

        /// <summary>
        /// Reads the licence of an existing session.
        /// </summary>
        bool TryGetSessionDetails(string login, string device, out string license, out DateTime expireTS);

        /// <summary>
        /// Removes the session from the licence server.
        /// </summary>
        bool TryDeleteSession(string login, string device);
    }
}
