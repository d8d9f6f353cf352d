/*
 * Keeps the in-memory registry of open sessions and the tokens that reach them, and creates,
 * renews, checks and closes these sessions. Each entry point checks the device first, then the
 * login (by password, by existence or through a single sign-on processor) against the restrictive
 * flags. Only after both pass does it build and save a persisted session object, register it under
 * a SessionKey and hand out a token. m_sessions maps keys to sessions and m_tokens maps tokens
 * back to keys, so resolving a token takes two lookups. CreateToken can reuse a registered or
 * stored session and asks an optional Archon handler for a license and expiry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Archon;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel.SSO;
using CYVIVEX.Service.DTO.V220;
using CYVIVEX.Service.DTO.V480;

namespace CYVIVEX.Kernel
{
    public class CYVIVEXSessionManager
    {
        /// <summary>
        /// Guards both dictionaries so token creation and renewal change the two maps together.
        /// Nested use by the same thread works because a C# lock is reentrant.
        /// </summary>
        private object m_lock = new object();
        /// <summary>
        /// Registered sessions by login, device and, for CreateSession, a fresh Guid. CreateToken
        /// uses two-part keys, so one login on one device shares one entry.
        /// </summary>
        private Dictionary<SessionKey, SessionInformation> m_sessions = new Dictionary<SessionKey, SessionInformation>();
        /// <summary>
        /// Maps each issued token to its session key. A key can be the target of more than one
        /// token, and RemoveToken drops only the first one it finds.
        /// </summary>
        private Dictionary<Guid, SessionKey> m_tokens = new Dictionary<Guid, SessionKey>();

        public virtual CYVIVEXEnvironment Environment { get; private set; }

        /// <summary>
        /// When false, CheckSatellite passes even for an unknown or inactive device.
        /// </summary>
        public bool DeviceRestrictive { get; protected set; }

        /// <summary>
        /// When false, the password and plain login checks pass even when the login is not found or
        /// the password is wrong. The single sign-on check ignores this flag.
        /// </summary>
        public bool LoginRestrictive { get; protected set; }

        public bool TokenRestrictive { get; protected set; }

        /// <summary>
        /// NewToken passes this to SetTokenValidity, so it sets the validity of tokens from
        /// CreateToken, CreateTeamToken and RefreshTeamToken. CreateSession uses the parameterless
        /// SetTokenValidity instead.
        /// </summary>
        public virtual int TokenValidityPeriode { get; set; } = 300;

        private const int DEFAULT_TOKEN_VALIDITY_PERIODE = 300;

        /// <summary>
        /// Lifetime in hours of a team session. It also applies to a session from CreateToken when
        /// the Archon handler gave no license expiry.
        /// </summary>
        private const int DEFAULT_SESSION_DURATION_HOURS = 1;

        public CYVIVEXSessionManager(CYVIVEXEnvironment environment, bool deviceRestrictive, bool loginRestrictive = false, bool tokenRestrictive = false)
        {
            // A null environment fails here rather than at the first lookup of meta classes,
            // devices or logins.
            Environment = environment ?? throw new ArgumentNullException(nameof(environment));
            DeviceRestrictive = deviceRestrictive;
            LoginRestrictive = loginRestrictive;
            TokenRestrictive = tokenRestrictive;
        }

        /// <summary>
        /// Shutdown clears the session registry through the same path as CancelAllOpenSessions.
        /// </summary>
        internal void Terminate() => CancelAllOpenSessions();

        protected virtual bool CheckSatellite(SessionDetails info, out SatelliteDevice satellite)
        {
            if (info == null) { throw new ArgumentNullException(nameof(info)); }
            satellite = SatelliteDevice.GetSatelliteInstance(info.SatelliteName, Environment);
            // True when the device exists and is active, when devices are not restrictive, or when
            // the details are the diagnose login. Example: with DeviceRestrictive true an inactive
            // device gives false, and the same device with DeviceRestrictive false gives true.
            // satellite is returned either way so callers can report a blocked device.
            return (satellite != null ? satellite.IsActive() || !DeviceRestrictive : !DeviceRestrictive) || info is DiagnoseCredentialDetails;
        }

        protected virtual bool CheckLogin(CredentialDetails info, out Login login)
        {
            if (info == null) { throw new ArgumentNullException(nameof(info)); }
            login = LoginFinder.Instance.GetLoginInstance(info.LoginName, info.DomainName, Environment, info.OsType);
            // The password is validated only when the login is found. With LoginRestrictive false
            // the check passes even with a wrong password or no login, and login may then be null.
            // Diagnose details always pass.
            return (login != null ? login.ValidatePassword(info.Password) || !LoginRestrictive : !LoginRestrictive) || info is DiagnoseCredentialDetails;
        }

        protected virtual bool CheckLogin(LoginDetails info, out Login login)
        {
            if (info == null) { throw new ArgumentNullException(nameof(info)); }
            login = LoginFinder.Instance.GetLoginInstance(info.LoginName, info.DomainName, Environment, info.OsType);
            // Plain login details carry no password, so the login only has to exist, or
            // LoginRestrictive must be false.
            return login != null || !LoginRestrictive ;
        }

        protected virtual bool CheckLogin(SSODetails info, out Login login)
        {
            if (info == null) { throw new ArgumentNullException(nameof(info)); }
            if (info.Processor == null) { throw new ArgumentNullException(nameof(info.Processor)); }
            login = null;
            // A processor of this interface supplies the login itself, and any other processor is
            // looked up by its login ID with no domain. The result depends only on a login being
            // found, whatever LoginRestrictive is.
            if (info.Processor is ICyvivexAuthSSOProcessor uibkAuth)
            {
                login = uibkAuth.GetLogin(info.OsType);
            }
            else if (!string.IsNullOrEmpty(info.Processor.GetLoginID()))
            {
                login = LoginFinder.Instance.GetLoginInstance(info.Processor.GetLoginID(), null, Environment, info.OsType);
            }
            return login != null;
        }

        private bool ValidTenantRelationship(Login login, Tenant tenant)
        {
            // No requested tenant passes, and a tenant with no login fails. Otherwise the login's
            // primary tenant must equal the tenant, and a null primary tenant fails.
            return tenant != null ? login != null ? login.PrimaryTenant?.Equals(tenant) == true : false : true;
        }

        public virtual void CancelAllOpenSessions()
        {
            lock (m_lock)
            {
                // Only the session map is cleared. Tokens left in m_tokens then resolve to no
                // session, so VerifyTokenValidity returns null for them and the close and
                // disconnect calls return false.
                m_sessions.Clear();
            }
        }

        internal virtual List<SessionInformation> SessionInformation()
        {
            // A new list of the current values, so callers can change it without touching the
            // registry.
            List<SessionInformation> sessions = new List<SessionInformation>();
            sessions.AddRange(m_sessions.Values);
            return sessions;
        }

        /// <summary>
        /// Daily figures of the mobile sessions from the first day to the last (whole days), each day's from the session
        /// analyser: distinct logins, sessions, the most sessions open at once and the average duration in minutes (to the
        /// licence expiry).
        /// </summary>
        public virtual List<ConcurrentSessionInformation> SessionDetails(DateTime dayFrom, DateTime dayTo)
        {
            List<ConcurrentSessionInformation> result = new List<ConcurrentSessionInformation>();
            // Both bounds are cut to midnight and the loop includes the last day. From 15:00 on
            // one day to 09:00 two days later gives three entries, and a dayFrom after dayTo gives
            // an empty list.
            for (DateTime day = dayFrom.Date; day <= dayTo.Date; day = day.AddDays(1))
            {
                SessionStats stats = MobileSessionAnalyzer.Analyze(Environment, day);
                result.Add(new ConcurrentSessionInformation { Day = day, Logins = stats.TotalUsers, Sessions = stats.TotalSessions,
                    Concurrent = stats.MaxParallelSessions, AverageSessionDuration = stats.AverageSessionDuration.TotalMinutes });
            }
            return result;
        }

        public virtual bool ForceDisconnectionOfSession(Guid token)
        {
            if (m_tokens.TryGetValue(token, out SessionKey key))
            {
                if (m_sessions.TryGetValue(key, out SessionInformation session))
                {
                    // This only flags the session and removes nothing. The result is the flag read
                    // back from the session.
                    session.Disconnecting = true;
                    return session.Disconnecting;
                }
            }
            return false;
        }

        public virtual bool ForceDisconnectionOfAllSessions()
        {
            bool result = true;
            // An empty registry gives true. Otherwise the result is false if any session does not
            // keep the flag.
            foreach (var session in m_sessions.Values)
            {
                session.Disconnecting = true;
                result &= session.Disconnecting;
            }
            return result;
        }

        public virtual bool CloseCyvivexSession(Guid token, IArchonHandler archonHandler = null)
        {
            lock (m_lock)
            {
                if (m_tokens.TryGetValue(token, out SessionKey key))
                {
                    if (m_sessions.TryGetValue(key, out SessionInformation session))
                    {
                        // Without an Archon handler the session is closed locally straight away.
                        bool killSession = archonHandler == null;
                        if (archonHandler != null)
                        {
                            // With a handler the remote session is deleted first. If that fails
                            // but the remote details can still be read, the local session stays
                            // open and its expiry is cut to the remote one. If even the details
                            // cannot be read, the local session is closed anyway.
                            killSession = archonHandler.TryDeleteSession(key.Login, key.Device);
                            if (!killSession)
                            {
                                if (archonHandler.TryGetSessionDetails(key.Login, key.Device, out string license, out DateTime expires))
                                {
                                    UpdateSessionWithExpiresTimestamp(session, expires);
                                }
                                else
                                {
                                    killSession = true;
                                }
                            }
                        }

                        // Entries are removed only when Terminate succeeds. A session that does
                        // not terminate stays registered, its token keeps resolving, and the call
                        // returns false.
                        if (killSession && session.Session != null && session.Session.Terminate())
                        {
                            m_sessions.Remove(key);
                            m_tokens.Remove(token);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        internal virtual bool TryLoadAndAddSession(SessionKey key, out SessionInformation session)
        {
            session = null;
            // Searches the stored mobile sessions for this key's Login and Device whose license
            // expiry is still later than now.
            Query query = Query.CreateTemporaryInstance(Environment, CYVIVEXMobileSession.SystemMetaClass(Environment));
            query.AddSearchCriterion<string>("LOGINNAME", -1, key.Login, QuerySearchItemOperator.Equals, true);
            query.AddSearchCriterion<string>("SATELLITE_ID", -1, key.Device, QuerySearchItemOperator.Equals, true);
            query.AddSearchCriterion<DateTime>("LICENSE_EXPIRE_TS", -1, DateTime.Now, QuerySearchItemOperator.GreaterThan, true);
            CYVIVEXMobileSession sess = null;
            foreach (CYVIVEXMobileSession s in query.Evaluate())
            {
                // Only sessions without a logout stamp count, and the one with the latest license
                // expiry wins. Example: two open sessions expiring at 10:00 and 11:00 give the
                // 11:00 one.
                if (s.LogoutTimeStamp == null)
                {
                    if (sess == null || s.LicenseExpireTimeStamp > sess.LicenseExpireTimeStamp)
                    {
                        sess = s;
                    }
                }
            }
            if (sess != null)
            {
                ClientInformation info = new ClientInformation()
                {
                    ClientName = sess.ClientName,
                    CustomizingVersion = sess.CustomizingVersion,
                    KernelVersion = sess.KernelVersion
                };
                // Client information is rebuilt from the client name and versions stored on the
                // session record.
                session = new SessionInformation(sess, info);
                lock (m_lock)
                {
                    // A session already registered for the key is kept, but the loaded one is
                    // still returned through session. CreateToken calls this inside m_lock after
                    // finding no entry, so there it is always added.
                    if (!m_sessions.ContainsKey(key))
                    {
                        m_sessions.Add(key, session);
                    }
                }
            }
            return session != null;
        }

        internal virtual SessionInformation CreateAndAddSession(
            SessionKey key,
            SessionDetails information,
            SatelliteDevice satellite,
            Login login,
            string license = null,
            DateTime? expireTS = null)
        {
            // Password and single sign-on details yield a mobile session with device, license and
            // expiry fields. Other details yield a plain session.
            MetaClass mc = information is CredentialDetails || information is SSODetails ?
                CYVIVEXMobileSession.SystemMetaClass(Environment) :
                CYVIVEXSession.SystemMetaClass(Environment);
            // Returns null when the meta class is missing, the tenant does not belong to the
            // login, or the new instance is not a session.
            if (mc != null && ValidTenantRelationship(login, information.Tenant))
            {
                BaseClass bc = mc.CreateNewInstance();
                if (bc != null)
                {
                    if (bc is CYVIVEXSession session)
                    {
                        session.Login = login;
                        session.Satellite = satellite;
                        session.StampLoginTime();
                        session.Tenant = information.Tenant;
                        if (session is CYVIVEXMobileSession uMS)
                        {
                            uMS.LoginID = information.GetLoginID();
                            uMS.SatelliteID = information.SatelliteName;
                            uMS.ApplicationName = information.Application;
                            uMS.ContextName = information.Context;
                            uMS.GEO = information.Geo;
                            uMS.Model = information.Model;
                            uMS.Manufacturer = information.Manufacturer;
                            uMS.OSType = information.OsType;
                            uMS.OSVersionCode = information.OSVersionCode;
                            uMS.LicenseKey = license;
                            // expireTS must be set for mobile sessions, since .Value throws
                            // InvalidOperationException on null. CreateToken always passes one,
                            // falling back to one hour from now.
                            uMS.LicenseExpireTimeStamp = expireTS.Value;
                        }
                        // The record is saved before it is registered. An existing entry for the
                        // key is not replaced, but the new session is returned regardless.
                        session.Save();
                        SessionInformation result = new SessionInformation(session, information.ClientInformation);
                        lock (m_lock)
                        {
                            if (!m_sessions.ContainsKey(key))
                            {
                                m_sessions.Add(key, result);
                            }
                        }
                        return result;
                    }
                }
            }
            return null;
        }

        internal virtual void UpdateSessionWithExpiresTimestamp(SessionInformation session, DateTime expires)
        {
            if (session == null) { throw new ArgumentNullException(nameof(session)); }
            if (session.Session != null)
            {
                if (session.Session is CYVIVEXMobileSession ums)
                {
                    // The expiry is only ever shortened. A stored 12:00 with a remote 11:30 saves
                    // 11:30, while a remote 13:00 leaves 12:00 and saves nothing. Non-mobile
                    // sessions are ignored.
                    if (ums.LicenseExpireTimeStamp > expires)
                    {
                        ums.LicenseExpireTimeStamp = expires;
                        ums.Save();
                    }
                }
            }
        }

        public virtual CreateSessionInformation CreateSession(LoginDetails information)
        {
            if (information == null) { throw new ArgumentNullException(nameof(information)); }
            CreateSessionInformation info = new CreateSessionInformation();
            // Invalid details return an info object with no checks run and no token.
            if (information.IsValid())
            {
                info.SatelliteOK = CheckSatellite(information, out SatelliteDevice satellite);
                // Blocked is read from the device itself, independent of DeviceRestrictive, so it
                // can be true while SatelliteOK is also true.
                info.SatelliteBlocked = satellite != null && !satellite.IsActive();
                info.LoginOK = CheckLogin(information, out Login login);
                if (info.LoginOK && info.SatelliteOK)
                {
                    // The extra Guid makes every key unique, so each call creates its own entry
                    // instead of reusing one for the same login and device.
                    SessionKey key = new SessionKey(information.GetLoginID(), information.SatelliteName, Guid.NewGuid());
                    SessionInformation session = CreateAndAddSession(key, information, satellite, login);
                    if (session != null)
                    {
                        // Here the token is the session's UID, not a fresh Guid. Validity comes
                        // from the parameterless SetTokenValidity rather than
                        // TokenValidityPeriode.
                        session.SetTokenValidity();
                        m_tokens.Add(session.Session.UID, key);
                        info.Token = session.Session.UID;
                        info.Session = session.Session;
                    }
                }
            }
            return info;
        }

        public virtual SessionInformation VerifyTokenValidity(Guid token)
        {
            if (m_tokens.TryGetValue(token, out SessionKey key))
            {
                if (m_sessions.TryGetValue(key, out var session))
                {
                    // A successful lookup counts as activity and pings the session.
                    session.Ping();
                    return session;
                }
            }
            return null;
        }

        public virtual CreateSessionInformation CreateToken(SessionDetails information)
        {
            if (information == null) { throw new ArgumentNullException(nameof(information)); }
            CreateSessionInformation info = new CreateSessionInformation();
            Login login = null;
            SatelliteDevice satellite = null;
            if (information.IsValid())
            {
                info.SatelliteOK = CheckSatellite(information, out satellite);
                info.SatelliteBlocked = satellite != null && !satellite.IsActive();
                // Password details run the password check, and single sign-on details use the
                // processor. PasswordProtectionFailed records that a login was found, so a failed
                // check with a found login is reported as a password failure.
                if (information is CredentialDetails cd)
                {
                    info.LoginOK = CheckLogin(cd, out login);
                    info.PasswordProtectionFailed = login != null;
                }
                else if (information is SSODetails sso)
                {
                    info.LoginOK = CheckLogin(sso, out login);
                }
                if (info.LoginOK && info.SatelliteOK)
                {
                    SessionInformation session = null;
                    string license = null;
                    DateTime? expires = null;
                    // A two-part key, so one login on one device maps to one registered session
                    // across calls.
                    SessionKey key = new SessionKey(information.GetLoginID(), information.SatelliteName);
                    // A successful post to the Archon handler yields the license key and remote
                    // expiry used below. Without a handler, or when the post fails, both stay null
                    // and Licensed is not set.
                    if (information.ArchonHandler != null && information.ArchonHandler.TryPostSession(information.GetLoginID(), information.SatelliteName, out license, out DateTime expiresTS))
                    {
                        expires = expiresTS;
                        info.Licensed = true;
                    }
                    lock (m_lock)
                    {
                        // The in-memory entry is tried first, then the newest open stored session.
                        // A session whose license does not match is dropped with its token, so a
                        // new one is created below.
                        if (m_sessions.TryGetValue(key, out session) || TryLoadAndAddSession(key, out session))
                        {
                            if (!session.ValidLicense(license))
                            {
                                RemoveToken(key);
                                m_sessions.Remove(key);
                            }
                            else
                            {
                                // Reuse renews the token, so the old one stops resolving. It also
                                // cuts the expiry to the remote one when that is earlier.
                                info.Token = RenewToken(key, session);
                                if (expires != null)
                                {
                                    UpdateSessionWithExpiresTimestamp(session, expires.Value);
                                }
                            }
                        }
                        // Reached when nothing could be reused or the license check dropped the
                        // session. Without a remote expiry the new session lasts
                        // DEFAULT_SESSION_DURATION_HOURS.
                        if (info.Token == null)
                        {
                            session = CreateAndAddSession(key, information, satellite, login, license, expires ?? DateTime.Now.AddHours(DEFAULT_SESSION_DURATION_HOURS));
                            info.Token = NewToken(key, session);
                        }
                        info.Session = session.Session;
                    }
                }
            }
            if (!info.OK)
            {
                // A failed attempt is logged with flags for password failure, unknown login,
                // unknown device and blocked device. The unknown flags are set only when the
                // lookup found nothing, so an existing but inactive device is logged as blocked,
                // not unknown.
                LoginEvent.Create(Environment, info.PasswordProtectionFailed, !info.LoginOK && login == null, !info.SatelliteOK && satellite == null, info.SatelliteBlocked, information);
            }
            return info;
        }

        /// <summary>
        /// A token for a login with password on a device (the form of the session service's header login). The
        /// service's diagnose login (its DiagnoseLoginEnabled setting) passes the device and login checks.
        /// </summary>
        public virtual CreateSessionInformation CreateToken(string satelliteName, string loginName, string domainName, string password, string application, string context, GeoInformation geo, bool diagnose)
        {
            // Diagnose requests use the private subclass, which CheckSatellite and CheckLogin let
            // through regardless of the restrictive flags. The details carry no tenant or client
            // information.
            CredentialDetails details = diagnose ? new DiagnoseCredentialDetails() : new CredentialDetails();
            details.SatelliteName = satelliteName;
            details.LoginName = loginName;
            details.DomainName = domainName;
            details.Password = password;
            details.Application = application;
            details.Context = context;
            details.Geo = geo;
            return CreateToken(details);
        }

        /// <summary>
        /// The credentials of the service's diagnose login.
        /// </summary>
        private class DiagnoseCredentialDetails : CredentialDetails
        {
        }

        /// <summary>
        /// A session for a login on a device without password (registered by a client of the session service).
        /// </summary>
        public virtual CreateSessionInformation CreateCyvivexSession(string satelliteName, string loginName, string domainName, Tenant tenant, IClientInformation clientInformation)
        {
            // Goes through the device and login-existence checks of CreateSession. No password or
            // Archon handler is involved.
            return CreateSession(new LoginDetails
            {
                SatelliteName = satelliteName,
                LoginName = loginName,
                DomainName = domainName,
                Tenant = tenant,
                ClientInformation = clientInformation
            });
        }

        /// <summary>
        /// A team session: several logins, each with its password, working on one device. A member that fails its
        /// check leaves the login not OK and is named in the additional error text.
        /// </summary>
        public virtual CreateSessionInformation CreateTeamToken(string satelliteName, List<CYVIVEX.Service.DTO.V260.CredentialInformation> team, string application, string context, GeoInformation geo)
        {
            CreateSessionInformation info = new CreateSessionInformation();
            CredentialDetails details = new CredentialDetails { SatelliteName = satelliteName, Application = application, Context = context, Geo = geo };
            // The device is checked once for the whole team, using the shared details object.
            info.SatelliteOK = CheckSatellite(details, out SatelliteDevice satellite);
            info.SatelliteBlocked = satellite != null && !satellite.IsActive();
            // A null or empty team fails the login check from the start.
            info.LoginOK = team != null && team.Count > 0;
            CYVIVEXClassList<Login> members = new CYVIVEXClassList<Login>();
            foreach (var member in team ?? new List<CYVIVEX.Service.DTO.V260.CredentialInformation>())
            {
                // One details object is refilled for each member, so after the loop it holds the
                // last checked member's credentials.
                details.LoginName = member.UserName;
                details.DomainName = member.DomainName;
                details.Password = member.Password;
                // Unlike a single login, each member's login must be found even when
                // LoginRestrictive is false. The first failing member stops the loop and is named
                // in the error text, and later members are not checked.
                if (!CheckLogin(details, out Login login) || login == null)
                {
                    info.LoginOK = false;
                    info.PasswordProtectionFailed = login != null;
                    info.AdditionalErrorText = "Login of team member " + member.UserName + " failed.";
                    break;
                }
                // A login listed twice is kept once.
                members.AddUnique(login);
            }
            if (info.LoginOK && info.SatelliteOK)
            {
                // The key's login part is the member UIDs joined by ';' in team order. Members A
                // then B give 'A;B', while B then A give a different key.
                SessionKey key = new SessionKey(string.Join(";", members.Select(m => m.UID)), satelliteName);
                SessionInformation session = CreateAndAddTeamSession(key, details, satellite, members);
                if (session != null)
                {
                    lock (m_lock)
                    {
                        // The new token is added without removing any earlier token for the same
                        // key.
                        info.Token = NewToken(key, session);
                    }
                    info.Session = session.Session;
                }
            }
            return info;
        }

        /// <summary>
        /// A new token for the team session of an old token when the device and the members (by login name) are the
        /// same; null otherwise.
        /// </summary>
        public virtual CreateSessionInformation RefreshTeamToken(Guid oldToken, string satelliteName, List<CYVIVEX.Service.DTO.V260.CredentialInformation> team)
        {
            lock (m_lock)
            {
                // The device is compared ignoring case, and the old token must point to a
                // registered team session.
                if (team != null && m_tokens.TryGetValue(oldToken, out SessionKey key) && string.Equals(key.Device, satelliteName, StringComparison.OrdinalIgnoreCase)
                    && m_sessions.TryGetValue(key, out SessionInformation session) && session.Session is CYVIVEXTeamSession teamSession)
                {
                    var members = new HashSet<string>(teamSession.Members.Select(m => m.LoginName), StringComparer.OrdinalIgnoreCase);
                    // Login names are compared as sets ignoring case, so order and duplicates in
                    // team do not matter. Passwords are not checked again.
                    if (members.SetEquals(team.Select(m => m.UserName)))
                    {
                        // The old token is replaced, while the session and its expiry stay
                        // unchanged.
                        return new CreateSessionInformation { SatelliteOK = true, LoginOK = true, Token = RenewToken(key, session), Session = session.Session };
                    }
                }
            }
            return null;
        }

        private SessionInformation CreateAndAddTeamSession(SessionKey key, SessionDetails information, SatelliteDevice satellite, CYVIVEXClassList<Login> members)
        {
            MetaClass mc = CYVIVEXTeamSession.SystemMetaClass(Environment);
            CYVIVEXTeamSession session = mc != null ? mc.CreateNewInstance() as CYVIVEXTeamSession : null;
            if (session == null)
            {
                return null;
            }
            // The first member is a provisional main login. SetMembers below stores the members
            // and sets Login again from the team's own evaluation. members must be non-empty,
            // which the caller's LoginOK check guarantees.
            session.Login = members[0];
            session.Satellite = satellite;
            session.StampLoginTime();
            session.SatelliteID = information.SatelliteName;
            session.ApplicationName = information.Application;
            session.ContextName = information.Context;
            session.GEO = information.Geo;
            // Team sessions get no license and a fixed expiry of DEFAULT_SESSION_DURATION_HOURS,
            // and no tenant check is made.
            session.LicenseExpireTimeStamp = DateTime.Now.AddHours(DEFAULT_SESSION_DURATION_HOURS);
            session.SetMembers(members);
            session.Save();
            SessionInformation result = new SessionInformation(session, information.ClientInformation);
            lock (m_lock)
            {
                // Unlike CreateAndAddSession, this replaces an existing entry for the key.
                m_sessions[key] = result;
            }
            return result;
        }

        /// <summary>
        /// Callers hold m_lock. Sets the validity from TokenValidityPeriode and resets LastPing to
        /// now.
        /// </summary>
        private Guid NewToken(SessionKey key, SessionInformation session)
        {
            if (session == null) { throw new ArgumentNullException(nameof(session)); }
            session.SetTokenValidity(TokenValidityPeriode);
            Guid result = Guid.NewGuid();
            m_tokens.Add(result, key);
            session.LastPing = DateTime.Now;
            return result;
        }

        private bool TryGetToken(SessionKey key, out Guid token)
        {
            token = new Guid();
            // A linear scan over all tokens where the first token for the key wins. Guid.Empty is
            // returned when none exists.
            foreach (var item in m_tokens)
            {
                if (item.Value.Equals(key))
                {
                    token = item.Key;
                    return true;
                }
            }
            return false;
        }

        private void RemoveToken(SessionKey key)
        {
            if (TryGetToken(key, out Guid token))
            {
                m_tokens.Remove(token);
            }
        }

        private Guid RenewToken(SessionKey key, SessionInformation session)
        {
            lock (m_lock)
            {
                // The old token stops resolving before the new one is issued, both under one lock.
                RemoveToken(key);
                return NewToken(key, session);
            }
        }
    }
}
