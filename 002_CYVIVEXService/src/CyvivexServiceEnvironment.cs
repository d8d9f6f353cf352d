/*
 * Provides the web-service side of the CYVIVEX environment. The constructor builds a
 * ContextProvider and a ViewProvider and starts the provider, and Terminate stops it again before
 * the base environment shuts down. Authentication tokens are created and checked through the
 * static USAM_V220 calls when SessionManagementType is LocalSessions, and through the inherited
 * USAMInvoker otherwise. ValidTokenID resolves a token to a CYVIVEXSession under a lock and stores
 * it as ExternalSession, which CurrentSession prefers over the base session until
 * ClearCurrentSession resets it. Private helpers check device and login restrictions and reuse or
 * create a session for a satellite and login.
 */
using System;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Data;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Content.Data.Classes;
using CYVIVEX.Service.DTO.V220;
using SessionInformation = CYVIVEX.Service.DTO.V220.SessionInformation;

namespace CYVIVEX.Service
{
    /// <summary>
    /// Defines the environment implementation for a CYVIVEX webservice.
    /// </summary>
    public class CYVIVEXServiceEnvironment : CYVIVEXEnvironment
    {        
        public const string MAGIC_TOKEN = "11111111-2222-3333-4444-555555555555";

        /// <summary>
        /// Read by CheckSatelliteAndUserAccordingAccessRights: when true, a null login makes the
        /// check fail with an InvalidToken error; when false, an unknown login passes.
        /// </summary>
        internal bool UserRestrictive
        {
            get;
            set;
        }
        /// <summary>
        /// When true, an unknown satellite (null) fails the access check with InvalidDeviceId; when
        /// false, an unknown device passes.
        /// </summary>
        internal bool DeviceRestrictive
        {
            get;
            set;
        }
        internal bool TokenRestrictive
        {
            get;
            set;
        }
        internal bool HideAuthenticationInfo
        {
            get;
            set;
        }
        /// <summary>
        /// Set from the constructor's tokenValidityPeriode argument.
        /// </summary>
        internal int TokenValidityDuration
        {
            get;
            set;
        }
        internal int PushCacheSize
        {
            get;
            set;
        }

        /// <summary>
        /// Created lazily by InitUSAM, and only in local session mode; Terminate resets its session
        /// manager and drops the reference.
        /// </summary>
        private USAM usamDummy = null;
        /// <summary>
        /// Backing value for ViewCacheEnabled while no ViewProvider exists; once a provider is set,
        /// its Enabled flag is read back into this field on every get.
        /// </summary>
        private bool m_viewCacheEnabled = true;
        /// <summary>
        /// Serializes ValidTokenID, so token lookups and ExternalSession updates from concurrent
        /// service calls run one at a time.
        /// </summary>
        private object tokenValidationLock = new object();

        internal bool DeltaPushActivated { get; set; }

        /// <summary>
        /// The session of the caller whose token was validated last; it is the environment's current session until
        /// ClearCurrentSession.
        /// </summary>
        public CYVIVEXSession ExternalSession { get; set; }

        /// <summary>
        /// Looks up application contexts and their contexts, keeping the applications once loaded.
        /// </summary>
        public ContextProvider ContextProvider { get; private set; }

        public ViewProvider ViewProvider { get; protected set; }

        internal virtual string PushServiceUrl { get; set; }

        public bool ViewCacheEnabled
        {
            // Copies the provider's Enabled flag into the field before returning it, so a change
            // made directly on the ViewProvider shows up here.
            get
            {
                if (ViewProvider != null)
                {
                    this.m_viewCacheEnabled = ViewProvider.Enabled;
                }
                return this.m_viewCacheEnabled;
            }
            set
            {
                // The field keeps the value even without a provider, and the value is pushed to
                // the provider when one exists.
                this.m_viewCacheEnabled = value;
                if (ViewProvider != null)
                {
                    this.ViewProvider.Enabled = this.m_viewCacheEnabled;
                }
            }
        }

        #region CYVIVEXEnvironment Members
        public bool DiagnoseLoginEnabled { get; internal set; }
        public bool PresetRestrictAccounts { get; internal set; }
        public int PresetSettingRestrictionLevel { get; internal set; }
        #endregion CYVIVEXEnvironment Members
        /// <summary>
        /// validityPeriode goes to the base environment, while tokenValidityPeriode only sets
        /// TokenValidityDuration; the base receives null as its third argument.
        /// </summary>
        public CYVIVEXServiceEnvironment(IDataFactory dataFactory, int validityPeriode, int tokenValidityPeriode, SessionManagementType sessionMngType, string sessionMngUrl)
            : base(dataFactory, validityPeriode, null, sessionMngType, sessionMngUrl)
        {
            TokenValidityDuration = tokenValidityPeriode;
            // ContextProvider is given this environment, so its lookups run against it.
            ContextProvider = new ContextProvider(this);
            ViewProvider = new ViewProvider();
            ViewProvider.Enabled = ViewCacheEnabled;

            // Started here so the view cache is usable as soon as the environment exists;
            // Terminate calls Stop.
            ViewProvider.Start();
        }
        #region Authentication Token Handling
        /// <summary>
        /// Creates the local USAM instance once, and only for LocalSessions; in remote mode nothing
        /// is created.
        /// </summary>
        void InitUSAM()
        {
            if (base.SessionManagementType == SessionManagementType.LocalSessions)
            {
                if (usamDummy == null)
                {
                    usamDummy = new USAM();
                }
            }
        }

        /// <summary>
        /// In local mode the token comes from USAM_V220 and the version argument is not passed on;
        /// in remote mode it comes from USAMInvoker.CreateToken together with the version. Returns
        /// null in remote mode when no invoker is available. Both paths pass the same two fixed
        /// "unknown" arguments.
        /// </summary>
        public virtual string CreateAuthentificationToken(string deviceID, string loginName, string password, string version, ErrorContainer errorContainer)
        {
            if (base.SessionManagementType == SessionManagementType.LocalSessions)
            {
                InitUSAM();
                return USAM_V220.GetAuthenticationToken(deviceID, loginName, password, "unknown", "unknown");
            }

            // we have a remote session managament server
            var usamOp = USAMInvoker;
            if (usamOp != null)
            {
                return usamOp.CreateToken(deviceID, loginName, password, "unknown", "unknown", null, version);
            }

            return null;
        }

        /// <summary>
        /// Besides the out value, this sets ExternalSession on the environment, so the last
        /// successfully validated token determines it. cyvivexSession stays null unless info.Session
        /// loads as a CYVIVEXSession.
        /// </summary>
        private void SetCyvivexSessionFromTokenID(SessionInformation info, out CYVIVEXSession cyvivexSession)
        {
            cyvivexSession = null;
            if (info != null && info.Session != null)
            {
                MetaClass sessionMetaClass = CYVIVEXSession.SystemMetaClass(this);
                if (sessionMetaClass != null)
                {
                    // The session object is loaded by the UID carried in the token information; an
                    // object of any other type under that UID leaves both outputs untouched.
                    var result = CYVIVEXDataFactory().GetBaseObject(sessionMetaClass, info.Session.UID);
                    if (result != null && result is CYVIVEXSession)
                    {
                        ExternalSession = (CYVIVEXSession)result;
                        cyvivexSession = (CYVIVEXSession)result;
                    }
                }
            }
        }

        /// <summary>
        /// Returns what the local USAM_V220 or the remote USAMInvoker reports, or null in remote
        /// mode without an invoker; ValidTokenID treats null as an unknown token.
        /// </summary>
        internal virtual DTO.V220.SessionInformation GetSessionInformation(string tokenID)
        {
            SessionInformation result = null;
            if (base.SessionManagementType == SessionManagementType.LocalSessions)
            {
                InitUSAM();
                result = USAM_V220.GetTokenValidity(tokenID);
            }
            else
            {
                if (this.USAMInvoker != null)
                {
                    result = this.USAMInvoker.TokenValidity(tokenID);
                }
            }
            return result;
        }
        /// <summary>
        /// Checks wether a token is registred and up to date.
        /// </summary>
        /// <param name="tokenID">The token to check.</param>
        /// <returns>True if the token is valid, otherwise false.</returns>
        public virtual bool ValidTokenID(string tokenID, ErrorContainer errorContainer)
        {
            CYVIVEXSession newSession = null;
            return ValidTokenID(tokenID, errorContainer, out newSession);
        }

        /// <summary>
        /// Only TokenValidity 0 counts as valid: the session is then resolved and true is returned,
        /// even when no session object could be loaded, in which case newSession stays null. A
        /// value of 3 is reported as a locked token and every other non-zero value as out of date,
        /// all under InvalidToken.
        /// </summary>
        public virtual bool ValidTokenID(string tokenID, ErrorContainer errorContainer, out CYVIVEXSession newSession)
        {
            // The lock also keeps the ExternalSession assignment in SetCyvivexSessionFromTokenID from
            // interleaving between calls.
            lock (tokenValidationLock)
            {
                newSession = null;
                var result = GetSessionInformation(tokenID);
                // check the authenication token
                if (result != null)
                {
                    if (result.TokenValidity == 0)
                    {
                        SetCyvivexSessionFromTokenID(result, out newSession);
                        return true;
                    }
                    else if (result.TokenValidity == 3)
                        errorContainer.SetErrorCode(BroadcastErrorCodes.InvalidToken, "Locked token.");
                    else if (result.TokenValidity == 2)
                        errorContainer.SetErrorCode(BroadcastErrorCodes.InvalidToken, "Token is out of date.");
                    else if (result.TokenValidity != 0)
                        errorContainer.SetErrorCode(BroadcastErrorCodes.InvalidToken, "Token is out of date.");
                }
                else
                    errorContainer.SetErrorCode(BroadcastErrorCodes.InvalidToken, "Unknown token or invalid tokenformat.");
            }
            return false;
        }
        #endregion Session and Authentication Token Handling

        #region Creation of satellites and sessions
        /// <summary>
        /// All three checks run even after an earlier one fails, so errorContainer may receive
        /// several SetErrorCode calls; the result is false if any check failed. A null
        /// errorContainer only suppresses the messages. Example: an unknown device with
        /// DeviceRestrictive false plus a known login returns true.
        /// </summary>
        private bool CheckSatelliteAndUserAccordingAccessRights(SatelliteDevice satellite, string deviceID, Login login, string loginName, ErrorContainer errorContainer)
        {
            bool success = true;
            // 1st Regard Device restrictions.
            if (satellite == null)
            {
                if (this.DeviceRestrictive)
                {
                    if (errorContainer != null)
                    {
                        errorContainer.SetErrorCode(BroadcastErrorCodes.InvalidDeviceId, string.Format("Unknown Device id: {0}", deviceID));
                    }
                    success = false;
                }
            }
            else
            {
                // A known device must be active regardless of DeviceRestrictive.
                if (!satellite.IsActive())
                {
                    if (errorContainer != null)
                    {
                        errorContainer.SetErrorCode(BroadcastErrorCodes.DeviceNotActiveError, string.Format("Device with id '{0}' is not active.", deviceID));
                    }
                    success = false;
                }
            }

            if (login == null && UserRestrictive)
            {
                if (errorContainer != null)
                {
                    errorContainer.SetErrorCode(BroadcastErrorCodes.InvalidToken, string.Format("Unknown login name: {0}", loginName));
                }
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Returns null without setting an error when satellite or login is null.
        /// </summary>
        private CYVIVEXSession CheckSessionEstablishment(SatelliteDevice satellite, Login login, ErrorContainer errorContainer)
        {
            CYVIVEXSession result = null;
            if (satellite != null && login != null)
            {
                // Check if a session for this device and the given login is already present
                CYVIVEXClassList<CYVIVEXSession> activeSessions = satellite.CurrentActiveSessions(login);
                // use it if exactly one is still valid
                if (activeSessions.Count == 1)
                {
                    result = activeSessions[0];
                }

                // Create a new one if none is found.
                if (result == null)
                {
                    // With zero, or with two or more active sessions, a new session is created, so
                    // no choice is made among several parallel ones; the new session is saved at
                    // once if it is not saved yet.
                    result = satellite.CreateNewCyvivexSession(login);
                    if (!result.IsSaved())
                    {
                        result.Save();
                    }
                }
                // Process error messages
                if (result == null)
                {
                    if (errorContainer != null)
                    {
                        errorContainer.SetErrorCode(BroadcastErrorCodes.SessionGenerationError, string.Format("Creation of a new session failed. SatelliteID:{0}, Login:{1}", satellite.Name, login.Name));
                    }
                }
            }
            return result;
        }

        #endregion Creation of satellites and sessions

        /// <summary>
        /// For each name, loads the content objects of the application-context meta class with that
        /// name and preloads those that are ApplicationContext instances. A null array does
        /// nothing, and names without matches are skipped.
        /// </summary>
        public virtual void PreLoadApplications(string[] appNames)
        {
            if (appNames != null)
            {
                foreach (string appName in appNames)
                {
                    CYVIVEXClassList<ContentClass> localApps = CYVIVEXDataFactory().GetContentObjects(ApplicationContext.SystemMetaClass(this), appName);
                    if (localApps != null)
                    {
                        foreach (ContentClass content in localApps)
                        {
                            if (content is ApplicationContext)
                            {
                                ((ApplicationContext)content).Preload();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stops the ViewProvider and resets the local USAM before the base environment terminates.
        /// </summary>
        public override void Terminate()
        {
            if (ViewProvider != null)
            {
                ViewProvider.Stop();
            }
            if (usamDummy != null)
            {
                usamDummy.ResetSessionManager();
                usamDummy = null;
            }
            base.Terminate();
        }

        public override CYVIVEXSession CurrentSession()
        {
            // The caller's validated session wins; the base session is used only while
            // ExternalSession is null.
            return ExternalSession ?? base.CurrentSession();
        }

        /// <summary>
        /// Ends the caller's session as the current session.
        /// </summary>
        public void ClearCurrentSession()
        {
            ExternalSession = null;
        }

        /// <summary>
        /// Always false for this environment, so metadata editing is unavailable through it.
        /// </summary>
        public override bool MetaDataEditingEnabled()
        {
            return false;
        }
    }
}
