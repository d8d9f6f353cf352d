using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.Library.Interfaces
{
    public class AuthenticationEventArgs : EventArgs
    {
        /// <summary>
        /// Authentication type expleict new login or error from sever or credentials number
        /// </summary>
        public AuthenticationType Type { get; set; }

        public string Message { get; set; }

        public Enum.SyncMode SyncMode { get; set; }

        /// <summary>
        /// Credentials offered with the event; may be null when the type needs none.
        /// </summary>
        public IList<CredentialInformation> Credendials { get; set; }
    }
}
