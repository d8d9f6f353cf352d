/*
 * Initialize takes the service settings. Authenticate passes client info, credentials, a team
 * flag, an app name and a context, and returns a LoginResult, as RenewToken also does. Token
 * exposes the current token.
 */
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Library.Enum;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.Library.Interfaces
{
    public interface IAuthenticationServiceSyncHandler
    {
        string Token { get; }

        void Initialize(IAutenticationServiceSettings settings);
        LoginResult Authenticate(ClientInfo clientInfo, IList<CredentialInformation> credentials, bool isTeam, string appName, string context);
        LoginResult RenewToken();
    }
}
