using System;
using System.Threading;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V220;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Pulse generator for validity control. Associated with USAMM to skip expired sessions without reconnection.
    /// </summary>
    internal class CyvivexSessionHeartBeat
    {
        public delegate void SessionForcedToTerminateHandler(IUBIKSession sender);

        public event SessionForcedToTerminateHandler SessionTerminated;
        public event SessionForcedToTerminateHandler ConnectionLost;

        private bool m_active;

        protected IUBIKSession Session { get; set; }

        protected USAMInvoker USAMInvoker { get; set; }

        protected int Intervall { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CyvivexSessionHeartBeat"/> class.
        /// </summary>
        /// <param name="session">The session. Usually the session the heartbeat generator is associated to</param>
        /// <param name="invoker">The invoker. USAMInvoker usually invoker on local machine</param>
        /// <param name="intervall">The intervall. Allows to adapt time layer to session scope.</param>
        public CyvivexSessionHeartBeat(IUBIKSession session, USAMInvoker invoker, Int32 intervall)
        {
            Session = session;
            USAMInvoker = invoker;
            Intervall = intervall;
            m_active = true;
        }

        /// <summary>
        /// Stops the heart beat.
        /// </summary>
        public virtual void StopBeat()
        {
            m_active = false;
        }

        /// <summary>
        /// The actual heartbeat logic.
        /// Invokes validity control and signals synchron trigger the according events
        /// </summary>
        public virtual void Beat()
        {
            // Without an invoker or a session the method returns at once and no checks ever run.
            if (USAMInvoker != null && Session != null)
            {
                while (m_active)
                {
                    // Each pass asks the service about this session's token by its UID.
                    CYVIVEX.Service.DTO.V220.SessionInformation sessioninfo = USAMInvoker.TokenValidity(Session.UID.ToString());
                    if (sessioninfo != null)
                    {
                        // A disconnecting answer ends the session through the owner; the loop then
                        // stops after one more sleep.
                        if (sessioninfo.Disconnecting)
                        {
                            // Cleared before the event fires, so the loop ends even if a handler
                            // throws or calls back into the heartbeat.
                            m_active = false;
                            if (SessionTerminated != null)
                            {
                                SessionTerminated(Session);
                            }
                            StopBeat();
                        }
                    }
                    else
                    {
                        // A null answer counts as lost connection: watching stops, but the session
                        // is not terminated.
                        m_active = false;
                        if (ConnectionLost != null)
                        {
                            ConnectionLost(Session);
                        }
                        StopBeat();
                    }
                    // The sleep also runs after the last check, so the thread ends up to one
                    // interval later.
                    Thread.Sleep(Intervall);
                }
            }
        }
    }
}
