/*
 * Serializable copy of a session's identity: UID, login id, satellite id and admin flag, copied
 * from any IUBIKSession.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service.DTO.V220
{
    [DataContract]
    public class CyvivexSession : IUBIKSession
    {

        public CyvivexSession(IUBIKSession session)
        {
            // With a null session nothing is copied: UID stays Guid.Empty, both ids stay null and
            // AdminSession stays false.
            if (session != null)
            {
                this.UID = session.UID;
                this.LoginID = session.LoginID;
                this.SatelliteID = session.SatelliteID;
                this.AdminSession = session.AdminSession;
            }
        }

        [DataMember]
        public virtual Guid UID { get; set; }

        [DataMember]
        public virtual Guid? LoginID { get; set; }

        [DataMember]
        public virtual Guid? SatelliteID { get; set; }

        [DataMember]
        public virtual bool AdminSession { get; set; }

    }
}
