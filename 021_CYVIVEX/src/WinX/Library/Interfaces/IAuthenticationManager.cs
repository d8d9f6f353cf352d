/*
 * Declares the login manager. It exposes the current user and their credentials, notifies
 * registered callbacks, and runs user or team logins that can be cancelled, along with logout.
 */
using System.Collections.Generic;
using CYVIVEX.Service.DTO.V260;
using CYVIVEX.WinX.Library.Enum;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IAuthenticationManager
    {
        string CurrentUser { get; }
        CredentialsCollection UserCredentials { get; }

        void Register(IAuthenticationCallback callback);
        void Unregister(IAuthenticationCallback callback);

        bool IsAuthenticating { get; }

        /// <summary>
        /// The overload without credentials returns nothing, while the overload with a username and
        /// password returns its LoginResult; onlyTestCredentials defaults to false in both.
        /// </summary>
        void PerformUserAuthentication(bool onlyTestCredentials = false);
        LoginResult PerformUserAuthentication(string username, string password, bool onlyTestCredentials = false);

        void PerformTeamAuthentication(IList<CredentialInformation> credentials);
        void CancelLogin();
        void Logout();
    }
}
