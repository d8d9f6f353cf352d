/*
 * A serializable copy of a session's identity fields, which are taken from any IUBIKSession.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service.DTO.V220
{
    [DataContract]
    public class CyvivexSession : IUBIKSession
    {
        /// <summary>
        /// With a null session, every field keeps its default: UID is Guid.Empty, both IDs are null
        /// and AdminSession is false.
        /// </summary>
        public CyvivexSession(IUBIKSession session)
        {
            if (session != null)
            {
                UID = session.UID;
                LoginID = session.LoginID;
                SatelliteID = session.SatelliteID;
                AdminSession = session.AdminSession;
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
