using System;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Sessioninformation Class
    /// </summary>
    public class SessionInformation : ICyvivexSessionInformation
    {
        /// <summary>
        /// die eigentliche Session
        /// </summary>
        public CYVIVEXSession Session { get; set; }
        /// <summary>
        /// ermoeglicht das Auslesen des letzten Pings dieser Session
        /// </summary>
        public Nullable<DateTime> LastPing { get; set; }
        /// <summary>
        /// gibt an, ob eine Session bereits disconnected wurde, aber noch nicht krepiert ist...
        /// </summary>
        public bool Disconnecting { get; set; }
        /// <summary>
        /// bis wann ist das Token gueltig?
        /// </summary>
        internal virtual DateTime TokenValidTS { get; private set; }
        /// <summary>
        /// client information collected during login...
        /// </summary>
        public IClientInformation ClientInformation { get; set; }

        /// <summary>
        /// ermittelt das Gueltigkeit des gesetzten Tokens...
        /// </summary>
        public TokenValidity TokenValidity 
        { 
            // Disconnecting takes precedence over expiry. Otherwise the token is valid up to and
            // including TokenValidTS, compared with local DateTime.Now.
            get
            {
                if (Disconnecting)
                    return TokenValidity.Disconnecting;

                return TokenValidTS >= DateTime.Now ? TokenValidity.Valid : TokenValidity.Invalid;
            }
        }

        /// <summary>
        /// legt eine Instanz der internen Session-Information an.
        /// </summary>
        /// <param name="session"></param>
        internal SessionInformation(CYVIVEXSession session, IClientInformation clientInfo)
        {
            // TokenValidTS is not set here, so it stays DateTime.MinValue. TokenValidity is
            // therefore Invalid until SetTokenValidity is called.
            this.Session = session;
            Ping();
            Disconnecting = false;
            ClientInformation = clientInfo;
        }

        /// <summary>
        /// Explicit interface member that returns the same session object.
        /// </summary>
        IUBIKSession ICyvivexSessionInformation.Session
        {
            get { return Session; }
        }

        /// <summary>
        /// fragt die verwendete Applikation dieser Session ab
        /// </summary>
        public String Application
        {
            // Application, Context and GeoData are null unless the session is a
            // CYVIVEXMobileSession.
            get
            {
                if (Session != null)
                {
                    CYVIVEXMobileSession s = Session as CYVIVEXMobileSession;
                    if (s != null)
                    {
                        return s.ApplicationName;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// fragt den aktuell verwendeten Applications-Kontext dieser Session ab
        /// </summary>
        public String Context
        {
            get
            {
                if (Session != null)
                {
                    CYVIVEXMobileSession s = Session as CYVIVEXMobileSession;
                    if (s != null)
                    {
                        return s.ContextName;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// fragt die von der Applikation gelieferte Geo-Position ab
        /// </summary>
        public GeoInformation GeoData
        {
            get
            {
                if (Session != null)
                {
                    CYVIVEXMobileSession s = Session as CYVIVEXMobileSession;
                    if (s != null)
                    {
                        return s.GEO;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// ermittelt die aktuelle Lebensdauer dieser Session...
        /// NULL = Session am Server aktuell noch nicht registriert im SessionHost...
        /// </summary>
        public Nullable<DateTime> OnlineSince
        {
            // Null only when there is no session. Otherwise it is the session's creation time
            // stamp.
            get
            {
                if (Session != null)
                {
                    return Session.CreationTimeStamp;
                }
                return null;
            }
        }

        /// <summary>
        /// setzt einen neuen Gueltigkeitszeitraum fuer das Token...
        /// </summary>
        /// <param name="durationPeriode"></param>
        internal virtual void SetTokenValidity(Nullable<int> durationPeriode = null)
        {
            if (durationPeriode.HasValue)
            {
                DateTime now = DateTime.Now;

                TokenValidTS = now.AddSeconds(durationPeriode.Value);
            }
            else
            {
                TokenValidTS = DateTime.MaxValue;
            }
        }

        /// <summary>
        /// fuehrt einen Ping fuer diese Session durch...
        /// </summary>
        internal virtual void Ping()
        {
            LastPing = DateTime.Now;
        }

        /// <summary>
        /// ermittelt die SatelliteID fuer diese Session...
        /// </summary>
        internal virtual String SatelliteID { get; set; }
        internal virtual String LoginID { get; set; }

        /// <summary>
        /// ermittelt, ob diese Session eine gueltige Lizenz besitzt
        /// </summary>
        /// <param name="license">license string</param>
        /// <returns>gueltige Lizenz</returns>
        public virtual bool ValidLicense(string license)
        {
            bool result = false;
            if (Session != null)
            {
                result = true;
                CYVIVEXMobileSession s = Session as CYVIVEXMobileSession;
                if (s != null)
                {
                    result = s.LicenseExpireTimeStamp > DateTime.Now;
                    // A given license must equal LicenseKey exactly, using string.Equals, which is
                    // ordinal and case-sensitive. A null or empty license skips this check.
                    if (!String.IsNullOrEmpty(license))
                    {
                        // bei keiner Zuweisung einfach false...
                        result &= !String.IsNullOrEmpty(s.LicenseKey) && s.LicenseKey.Equals(license);
                    }
                }
            }
            return result;
        }
    }
}
