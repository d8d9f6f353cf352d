/*
 * Declares credential storage for each profile: one online credential that can be managed, ignored
 * or deleted, and a list of offline credentials. It also offers Clear and an asynchronous login
 * dialog that returns credential information.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface ICredentialsManager
    {
        ILoginCredential GetOnlineCredential(string profileName);

        bool ManageOnlineCredential(string profileName);

        IList<ILoginCredential> GetOfflineCredentials(string profileName);

        /// <summary>
        /// SaveCredential and SaveOfflineCredential both take a profile name, a user name and a
        /// password.
        /// </summary>
        void SaveCredential(string profileName, string userName, string password);

        void IgnoreOnlineCredential(string profileName);

        void SaveOfflineCredential(string profileName, string userName, string password);

        void Clear();

        void DeleteOnlineCredential(string profileName);

        Task<CredentialInformation> OpenLoginDialogAsync();
    }
}
