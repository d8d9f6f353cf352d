using System;
using System.Threading;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel.Utility;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V220;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Base for CYVIVEX identification (Login) and authorization (Session), used by all clients.
    /// Class represents a data base object in terms of hibernating.
    /// </summary>
    /// <seealso cref="CYVIVEX.Content.ContentClass" />
    /// <seealso cref="CYVIVEX.Kernel.IUBIKSession" />
    public class CYVIVEXSession : ContentClass, IUBIKSession
    {
        public delegate void SessionTerminatedHandler(IUBIKSession sender);

        /// <summary>
        /// Raised after the logout time is stamped and the session saved.
        /// </summary>
        public event SessionTerminatedHandler SessionTerminated;
        /// <summary>
        /// Forwarded from the heartbeat when the validity service gives no answer; the session
        /// itself stays active.
        /// </summary>
        public event SessionTerminatedHandler ConnectionToUSAMLost;

        private Tagable tagable = new Tagable();

        private Thread m_heartBeatThread;
        private bool m_adminMode;
        /// <summary>
        /// Shared by every environment: the first caller of GetUnknownSession fixes the instance.
        /// </summary>
        private static CYVIVEXSession m_unknownSession = null;
        /// <summary>
        /// Set while the heartbeat thread runs Terminate, so that thread does not try to abort and
        /// join itself.
        /// </summary>
        private bool m_executingThreadevent = false;

        public const String UNKNOWN_USER = "unknown user";
        public const String UNKNOWN_DEVCICE = "unknown device";
        /// <summary>
        /// Fixed ID under which the shared unknown session is loaded.
        /// </summary>
        public const string UNKNOWN_SESSION_ID = "422caaf6-5ea6-4d1c-823a-139f94c8cde7";

        public static readonly TimeSpan EXTERNAL_AUTH_TOKEN_VALIDITY = new TimeSpan(0, 10, 0);

        /// <summary>
        /// Pause between validity checks in milliseconds; subclasses can change it through
        /// HeartBeatIntervall.
        /// </summary>
        private const Int32 HEARTBEAT_INTERVALL = 500; // in ms


        ///<summary>
        ///Hook to system meta class
        ///</summary>
        ///<param name="environment">environment</param>
        ///<returns>session meta class</returns>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            return environment?.GetSystemMetaClass(SystemObjects.UBIKSESSION);
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public CYVIVEXSession() : base()
        {
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="CYVIVEXSession"/> class. At this point, all sessions should be terminated.
        /// </summary>
        ~CYVIVEXSession()
        {
            // The finalizer stops a still running heartbeat so the thread does not outlive its
            // session.
            AbortHeartBeatThread();
        }

        #region User defined data

        /// <summary>
        /// Gets the tagable.
        /// </summary>
        /// <value>
        /// The tagable.
        /// </value>
        public Tagable Tags { get => tagable;}
        #endregion User defined data

        #region heartbeat thread for validity control

        /// <summary>
        /// Aborts the heart beat thread.
        /// </summary>
        protected virtual void AbortHeartBeatThread()
        {
            if (m_heartBeatThread != null)
            {
                // Abort and Join failures are swallowed, so stopping an already ending or
                // unsupported thread never throws from Terminate or the finalizer.
                try
                {
                    if (m_heartBeatThread.IsAlive)
                    {
                        m_heartBeatThread.Abort();
                        m_heartBeatThread.Join();
                    }
                }
                catch (System.Exception)
                {
                }
            }
        }

        #endregion heartbeat thread for validity control

        #region Basic session properties

        /// <summary>
        /// Getting the session`s satellite
        /// </summary>
        /// <value>
        /// The satellite.
        /// </value>
        public virtual SatelliteDevice Satellite
        {
            get
            {
                BaseClass bco = this.GetLinkedObject(SystemStrings.SATELLITE);
                if (bco != null)
                {
                    // A linked object of another type is reported as no satellite.
                    if (bco is SatelliteDevice)
                        return (SatelliteDevice)bco;
                }
                return null;
            }
            set
            {
                this.SetLinkedObject(SystemStrings.SATELLITE, value);
            }
        }

        /// <summary>
        /// Getting the session login
        /// </summary>
        /// <value>
        /// The login.
        /// </value>
        public virtual Login Login
        {
            get
            {
                BaseClass bco = this.GetLinkedObject(SystemStrings.LOGIN);
                if (bco != null)
                {
                    if (bco is Login)
                        return (Login)bco;
                }
                return null;
            }
            set
            {
                this.SetLinkedObject(SystemStrings.LOGIN, value);
            }
        }

        /// <summary>
        ///Query session activity
        /// </summary>
        /// <returns>
        /// true  - if there is no logout timestamp
        /// </returns>
        public virtual bool IsActive()
        {
            // A session counts as active until a logout time is stamped; the login time does not
            // matter.
            return (this.LogoutTimeStamp == null);
        }

        /// <summary>
        /// Terminates logout administration.
        /// </summary>
        internal virtual void InternalTerminate()
        {
            // When Terminate is driven by the heartbeat, that thread is the current one and must
            // not abort itself.
            if (!m_executingThreadevent)
            {
                AbortHeartBeatThread();
            }
        }

        /// <summary>
        ///	Stamps Logout timer and stores this object.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if save was successfully.
        /// </returns>
        ///<seealso cref="CYVIVEXSession.IsSaved()">IsSaved</seealso>
        public virtual Boolean Terminate()
        {
            // Order matters: the watcher stops first, then the logout time is stamped, then the
            // session saved, and only then are listeners told, so they see a stored logout time.
            InternalTerminate();
            StampLogoutTime();
            Save();
            if (this.SessionTerminated != null)
                SessionTerminated(this);
            return IsSaved();
        }

        /// <summary>
        /// Getting login timestamp
        /// </summary>
        /// <value>
        /// The login ts.
        /// </value>
        public virtual DateTime? LoginTimeStamp
        {
            get
            {
                BaseProperty prop = null;
                if (this.TryGetSystemProperty(SystemStrings.LOGINTS, typeof(CYVIVEX.Content.Property<DateTime>), out prop))
                {
                    if (!prop.IsNull())
                        return ((CYVIVEX.Content.Property<DateTime>)prop).Value;
                }
                return null;
            }
        }

        /// <summary>
        /// Getting logout timestamp
        /// </summary>
        /// <value>
        /// The logout ts.
        /// </value>
        public virtual DateTime? LogoutTimeStamp
        {
            get
            {
                BaseProperty prop = null;
                if (this.TryGetSystemProperty(SystemStrings.LOGOUTTS, typeof(CYVIVEX.Content.Property<DateTime>), out prop))
                {
                    if (!prop.IsNull())
                        return ((CYVIVEX.Content.Property<DateTime>)prop).Value;
                }
                return null;
            }
            private set 
            {
                BaseProperty prop = null;
                // A null value never clears a stored logout time.
                if (value != null)
                {
                    if (this.TryGetSystemProperty(SystemStrings.LOGOUTTS, typeof(CYVIVEX.Content.Property<DateTime>), out prop))
                    {
                        ((CYVIVEX.Content.Property<DateTime>)prop).Value = (DateTime)value;
                    }
                }
            }
        }

        /// <summary>
        /// Sets actual timestamp as login timestamp.
        /// </summary>
        /// <returns></returns>
        public virtual DateTime? StampLoginTime()
        {
            BaseProperty prop = null;
            // If the system property is missing nothing is stamped and the result is the previous
            // value, possibly null.
            if (this.TryGetSystemProperty(SystemStrings.LOGINTS, typeof(CYVIVEX.Content.Property<DateTime>), out prop))
            {
                ((CYVIVEX.Content.Property<DateTime>)prop).Value = DateTime.Now;
            }
            return this.LoginTimeStamp;
        }

        /// <summary>
        /// Stamps the logout timestamp
        /// </summary>
        /// <returns></returns>
        public virtual DateTime? StampLogoutTime()
        {
            this.LogoutTimeStamp = DateTime.Now;
            return this.LogoutTimeStamp;
        }

        #endregion Basic session properties

        #region user client interface

        /// <summary>
        /// Sessions description
        /// </summary>
        /// <returns>simple description</returns>
        public override string ToString() => DisplayString;

        /// <summary>
        /// Getting a formatted description of the session
        /// </summary>
        /// <value>
        /// The display string.
        /// </value>
        public override string DisplayString => $"{GetLoginName()}@{GetDeviceName()} -- {GetTimeStampString()}";

        /// <summary>
        /// Getting a formatted description of timestamps that limits the sessions scope
        /// </summary>
        /// <returns></returns>
        protected virtual String GetTimeStampString()
        {
            // Without a login time the display shows "?", for example "user@device -- ?".
            var ts = this.LoginTimeStamp;
            if (ts.HasValue)
                return ts.Value.ToString();
            return "?";
        }

        /// <summary>
        /// Getting a formatted description of the sessions login
        /// </summary>
        /// <returns></returns>
        protected virtual String GetLoginName()
        {
            var login = this.Login;
            if (login != null)
                return login.ToString();
            return UNKNOWN_USER;
        }

        /// <summary>
        /// Getting a formatted description of the sessions satellite
        /// </summary>
        /// <returns>
        /// The device name.
        /// </returns>
        protected virtual String GetDeviceName()
        {
            var satellite = this.Satellite;
            if (satellite != null)
                return satellite.ToString();
            return UNKNOWN_DEVCICE;
        }
        #endregion user client interface

        #region administration rights

        /// <summary>
        /// Check if admin mode is possible in the sessions environment.
        /// </summary>
        /// <returns></returns>
        public virtual Boolean AdminModePossible()
        {
            if (this.Environment != null
                && this.Environment.DataBaseVersion != null
                && this.Environment.DataBaseVersion <= new Version(2, 1, 16, 0))
            {
                // only admin mode possible
                return true;
            }

            // With no login holding admin rights, everyone is allowed admin mode.
            if (!this.UserManagementActive)
            {
                // only admin mode possible
                return true;
            }

            // Otherwise only logins with admin rights qualify; a session without login is refused.
            return (this.Login != null) && this.Login.AdminRights;
        }

        /// <summary>
        /// Discover account managemant actively in use.
        /// </summary>
        /// <value>
        /// The user management active.
        /// </value>
        public virtual bool UserManagementActive
        {
            get
            {
                // Runs a database count on every read, so callers in loops repeat the query.
                var query = Query.CreateTemporaryInstance(Environment, Kernel.Login.SystemMetaClass(Environment));
                if (query != null)
                {
                    var fieldName = "";
                    if (this.Environment.TryGetSystemString(SystemStrings.ADMINRIGHTS, out fieldName))
                    {
                        // this way actual user management is discovert by activity.
                        // based on login data base as foreseen by the architectur.
                        query.AddSearchCriterion(fieldName, -1, true, QuerySearchItemOperator.Equals, true);

                        // User management counts as active once at least one login has admin
                        // rights set.
                        return query.RecordCount() > 0;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// check session status
        /// </summary>
        /// <value>
        /// The admin mode active.
        /// </value>
        public virtual Boolean AdminModeActive
        {
            get { return m_adminMode; }
        }

        /// <summary>
        /// Set admin mode if possible
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// true on success
        /// </returns>
        public virtual Boolean SetAdminMode(Boolean value)
        {
            // Asking for admin mode when it is not possible turns it off rather than keeping the
            // old state.
            if (value && this.AdminModePossible())
            {
                m_adminMode = true;
            }
            else
            {
                m_adminMode = false;
            }
            return AdminModeActive;
        }

        #endregion administration rights

        #region Convenience properties

        /// <summary>
        /// Getting the session login`s unique id
        /// </summary>
        /// <value>
        /// The login unique identifier.
        /// </value>
        public virtual Guid? LoginID
        {
            get
            {
                if (this.Login != null)
                    return this.Login.UID;

                return null;
            }
        }

        /// <summary>
        /// Getting the session satellite`s unique id
        /// </summary>
        /// <value>
        /// The satellite unique identifier.
        /// </value>
        public virtual Guid? SatelliteID
        {
            get
            {
                if (this.Satellite != null)
                    return this.Satellite.UID;

                return null;
            }
        }

        /// <summary>
        /// Getting session status
        /// </summary>
        /// <value>
        /// The admin session.
        /// </value>
        public virtual bool AdminSession
        {
            get
            {
                // Reports whether admin mode is allowed, not whether it is switched on; see
                // AdminModeActive for that.
                return AdminModePossible();
            }
        }

        #endregion Convenience properties

        #region heartbeat and external validity control

        /// <summary>
        /// Gets a value indicating whether [validity watching supported].
        /// </summary>
        /// <value>
        /// <c>true</c> if [validity watching supported]; otherwise, <c>false</c>.
        /// </value>
        public virtual bool ValidityWatchingSupported
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// The heart beat intervall.
        /// </summary>
        /// <returns>Milliseconds allowing for different modes of operation. </returns>
        protected virtual int HeartBeatIntervall()
        {
            return HEARTBEAT_INTERVALL;
        }


        /// <summary>
        /// Starts the watching validity.
        /// </summary>
        /// <param name="invoker">The invoker.</param>
        public virtual void StartWatchingValidity(USAMInvoker invoker)
        {
            // Mobile sessions return false here, so no heartbeat thread starts for them.
            if (ValidityWatchingSupported) // suppressed on mobile sessions
            { 
                // A second call never starts another watcher, even after the first thread has
                // ended.
                if (m_heartBeatThread == null)
                {
                    CyvivexSessionHeartBeat heartBeat = new CyvivexSessionHeartBeat(this, invoker, this.HeartBeatIntervall());
                    heartBeat.SessionTerminated += heartBeat_SessionTerminated;
                    heartBeat.ConnectionLost += heartBeat_ConnectionLost;
                    m_heartBeatThread = new Thread(heartBeat.Beat);
                    m_heartBeatThread.Name = "CYVIVEX.Session.HeartBeat";
                    m_heartBeatThread.Start();
                }
            }
        }

        private void heartBeat_ConnectionLost(IUBIKSession sender)
        {
            if (ConnectionToUSAMLost != null)
                ConnectionToUSAMLost(sender);
        }

        private void heartBeat_SessionTerminated(IUBIKSession sender)
        {
            // The flag keeps InternalTerminate from aborting the heartbeat thread that is running
            // this handler.
            m_executingThreadevent = true;
            this.Terminate();
            m_executingThreadevent = false;
        }
       
        /// <summary>
        /// get language specific description
        /// CYVIVEXSession does not have a language specific  representation in the database.
        /// </summary>
        /// <param name="languageID">language ID to switch to</param>
        /// <returns>
        /// The string.
        /// </returns>
        public override string InternationalDescription(Int32 languageID)
        {
            // derived classes ususally overload this method to get a language specific representation.
            return "";
        }

        /// <summary>
        /// instantiates unknown session
        /// </summary>
        /// <param name="env">session environment</param>
        /// <returns><see cref="CYVIVEXSession"/></returns>
        public static CYVIVEXSession GetUnknownSession(CYVIVEXEnvironment env)
        {
            // Lazy initialisation is not locked; concurrent first calls may each load the object,
            // and the last one wins.
            if (m_unknownSession == null)
                m_unknownSession = env.CYVIVEXDataFactory().GetBaseObject(CYVIVEXSession.SystemMetaClass(env), new Guid(UNKNOWN_SESSION_ID)) as CYVIVEXSession;
            return m_unknownSession;
        }

        #endregion heartbeat and external validity control

        public static int count = 0;

        /// <summary>
        /// Getting or Setting the session OS Type
        /// </summary>
        /// <value>
        /// The type of the os.
        /// </value>
        public virtual OSTypes OSType
        {
            get
            {
                // Stored integers outside the enum read as NullValue instead of an undefined enum
                // value.
                if (this.TryGetPropertyValue("OSTYPE", out int v) 
                    && Enum.IsDefined(typeof(OSTypes), v))
                    return (OSTypes)v;
                return OSTypes.NullValue;
            }
            set
            {
                this.TrySetPropertyValue("OSTYPE", (Int32)value);
            }
        }
    }
}
