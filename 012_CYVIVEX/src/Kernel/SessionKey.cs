using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Equality check for sessions
    /// Session are distinct on combination of the following values:
    /// - login of the user associated with the session
    /// - device on that the session is handled.
    /// - optionally the session ID
    /// </summary>
    internal class SessionKey : IEquatable<SessionKey>
    {
        /// <summary>
        /// Login of the user associated with the session
        /// </summary>
        public String Login { get; private set; }

        /// <summary>
        /// Device on that the session is handled.
        /// </summary>
        public String Device { get; private set; }

        /// <summary>
        /// Optionally the session ID
        /// </summary>
        public Guid? SessionID { get; private set; }

        /// <summary>
        /// Initializing constructor
        /// </summary>
        /// <param name="login">Login</param>
        /// <param name="device">Device</param>
        public SessionKey(String login, String device)
        {
            // Login and device are both required; an empty string is rejected the same way as
            // null.
            if (String.IsNullOrEmpty(login))
                throw new System.ArgumentNullException("login");

            if (String.IsNullOrEmpty(device))
                throw new System.ArgumentNullException("device");

            this.Login = login;
            this.Device = device;
        }

        /// <summary>
        /// A key built with a session ID only equals keys for that exact session; a key without
        /// one only equals other keys without one.
        /// </summary>
        public SessionKey(String login, String device, Guid sessionID) : this(login, device)
        {
            this.SessionID = sessionID;
        }

        /// <summary>
        /// check for equality
        /// </summary>
        /// <param name="other">are keys equal</param>
        /// <returns>login and device should be related to the same session, and if sessionIDs are given, they must match too.</returns>
        public bool Equals(SessionKey other)
        {
            // Login and device compare ordinally and case-sensitively, so two logins differing
            // only in case are distinct keys.
            var result = Login.Equals(other.Login) && Device.Equals(other.Device);
            // Both keys must carry the same session ID or both none, so equality is symmetric.
            if (result)
                result = Nullable.Equals(SessionID, other.SessionID);
            return result;
        }

        /// <summary>
        /// collect hash from login, device and optionally session ID
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash covers the same fields as equality, so keys with the same login, device and
            // ID always land in the same bucket.
            var bytes = new List<Byte>();
            bytes.AddRange(Encoding.UTF8.GetBytes(Login));
            bytes.AddRange(Encoding.UTF8.GetBytes(this.Device));
            if (SessionID.HasValue)
                bytes.AddRange(Encoding.UTF8.GetBytes(SessionID.ToString()));
            return CalculateJenkinsHash(bytes.ToArray());
        }

        /// <summary>
        /// http://en.wikipedia.org/wiki/Jenkins_hash_function
        /// § JavaScript/Node.js function for Jenkins one-at-a-time hash 
        /// </summary>
        /// <param name="bytes">byte array to calculate jenkins hash from</param>
        /// <returns>jenkins hash</returns>
        public static Int32 CalculateJenkinsHash(Byte[] bytes)
        {
            // Arithmetic is unchecked Int32, so the shifts and additions wrap on overflow instead
            // of throwing.
            Int32 hashVal = 0;
            Int32 i = 0;
            // A null array fails the comparison, so null and empty input both skip the loop and
            // finish from zero.
            while (i < bytes?.Length)
            {
                hashVal += bytes[i];
                hashVal += (hashVal << 10);
                // The arithmetic right shift keeps the sign bit, so negative intermediate values
                // mix differently from an unsigned variant.
                hashVal ^= (hashVal >> 6);
                i++;
            }
            // Final avalanche steps spread the last bytes across the whole value.
            hashVal += (hashVal << 3);
            hashVal ^= (hashVal >> 11);
            hashVal += (hashVal << 15);
            return hashVal;
        }
    }
}
