using System.Collections.Generic;
using CYVIVEX.Service.DTO.V260;
using CYVIVEX.WinX.Library.Enum;

namespace CYVIVEX.WinX.Library.Interfaces
{
    // A wrapper around the actual communication with the authentication service for reasons of testability
    public interface IAuthenticationServiceSyncHandler
    {
        /// <summary>
        /// Token from the last successful Authenticate or RenewToken call.
        /// </summary>
        string Token { get; }

        /// <summary>
        /// Must be called before Authenticate so the server address is known.
        /// </summary>
        void Initialize(IAutenticationServiceSettings settings);

        /// <summary>
        /// isTeam selects team sign-in for the credential list.
        /// </summary>
        LoginResult Authenticate(string satellite, IList<CredentialInformation> credentials, bool isTeam, string appName, string context);

        /// <summary>
        /// Renews the token without sending the credentials again.
        /// </summary>
        LoginResult RenewToken();
    }
}
