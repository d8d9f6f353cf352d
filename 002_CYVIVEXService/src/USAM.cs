using System;
using System.Globalization;
using CYVIVEX.Archon;
using CYVIVEX.Kernel;
using CYVIVEX.Service.DTO.V480;

namespace CYVIVEX.Service
{
    /// <summary>
    /// The USAM service (USAM.svc): the current version of the session and authentication service.
    /// </summary>
    public class USAM : USAM_V360, IUSAM_V480
    {
        /// <summary>
        /// Registers the environment's ArchonKey with the licence server under the secret; false when the server
        /// refuses or cannot be reached.
        /// </summary>
        public bool RegisterUsamKey(string secret)
        {
            ArchonHandler handler = CreateArchonHandler();
            string key;
            return handler != null && Environment.TryGetSystemSetting(SystemSettings.ArchonKey, out key) && handler.RegisterUsamKey(key, secret);
        }

        /// <summary>
        /// The daily session figures of the session manager from the first day to the last (dates as yyyy-MM-dd).
        /// </summary>
        public ConcurrentSessionInformation[] SessionDetails(string dayFrom, string dayTo)
        {
            DateTime from, to;
            if (SessionManager != null
                && DateTime.TryParse(dayFrom, CultureInfo.InvariantCulture, DateTimeStyles.None, out from)
                && DateTime.TryParse(dayTo, CultureInfo.InvariantCulture, DateTimeStyles.None, out to))
            {
                return SessionManager.SessionDetails(from, to).ToArray();
            }
            return new ConcurrentSessionInformation[0];
        }
    }
}
