using System.Runtime.Serialization;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service.DTO.V220
{
    [DataContract]
    public class RegisterSessionInformation : CYVIVEX.Service.DTO.V223.AuthenticationResult
    {
        /// <summary>
        /// With a null session nothing is set: OK stays false and CyvivexSession stays null.
        /// </summary>
        public RegisterSessionInformation(IUBIKSession session)
        {
            if (session != null)
            {
                this.OK = true;
                this.CyvivexSession = new CyvivexSession(session);
                this.ErrorCode = 0;
                // The token is the session UID as text.
                this.Token = session.UID.ToString();
            }
        }

        [DataMember]
        public bool OK { get; set; }

        [DataMember]
        public CyvivexSession CyvivexSession { get; set; }
    }
}
