using System;
using System.Collections.Generic;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.WinX.Library.Interfaces
{
    /// <summary>
    /// Passed to IAuthenticationCallback at the start and the end of a sign-in.
    /// </summary>
    public class AuthenticationEventArgs : EventArgs
    {
        public AuthenticationType Type { get; set; }

        public string Message { get; set; }

        public Enum.SyncMode SyncMode { get; set; }

        /// <summary>
        /// Credentials offered with the event; may be null when the type needs none.
        /// </summary>
        public IList<CredentialInformation> Credendials { get; set; }
    }
}
