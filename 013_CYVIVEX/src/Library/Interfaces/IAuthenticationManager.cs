/*
 * Runs user or team logins, takes callbacks through Register and Unregister, and exposes the
 * current user, the credentials and whether authentication is in progress. User login comes in a
 * void form and in a form taking username and password that returns a LoginResult; both forms can
 * be limited to test credentials.
 */
using System.Collections.Generic;
using CYVIVEX.Library.Enum;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.Library.Interfaces
{
    public interface IAuthenticationManager
    {
        string CurrentUser { get; }
        CredentialsCollection UserCredentials { get; }
        void Register(IAuthenticationCallback callback);
        void Unregister(IAuthenticationCallback callback);
        bool IsAuthenticating { get; }
        void PerformUserAuthentication(bool onlyTestCredentials = false);
        LoginResult PerformUserAuthentication(string username, string password, bool onlyTestCredentials = false);
        void PerformTeamAuthentication(IList<CredentialInformation> credentials);
        void CancelLogin();
        void Logout();
    }
}
