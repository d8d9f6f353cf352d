/*
 * An authentication result that marks success and wraps the registered session.
 */
using System.Runtime.Serialization;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service.DTO.V220
{
    [DataContract]
    public class RegisterSessionInformation : DTO.V223.AuthenticationResult
    {
        /// <summary>
        /// With a null session, OK stays false and CyvivexSession and Token stay null. Otherwise
        /// the token is the session UID in its default string form.
        /// </summary>
        public RegisterSessionInformation(IUBIKSession session)
        {
            if (session != null)
            {
                OK = true;
                CyvivexSession = new CyvivexSession(session);
                ErrorCode = 0;
                Token = session.UID.ToString();
            }
        }

     
        [DataMember]
        public  bool OK { get; set; }

        [DataMember]
        public CyvivexSession CyvivexSession { get; set; }
    }
}
