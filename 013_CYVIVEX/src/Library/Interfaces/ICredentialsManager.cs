using System.Threading.Tasks;
using CYVIVEX.Service.DTO.V260;
using System.Collections.Generic;

namespace CYVIVEX.Library.Interfaces
{
    /// <summary>
    /// Keeps an online credential and a list of offline credentials for each profile name.
    /// </summary>
    public interface ICredentialsManager
    {
        ILoginCredential GetOnlineCredential(string profileName);
        bool ManageOnlineCredential(string profileName);
        IList<ILoginCredential> GetOfflineCredentials(string profileName);
        void SaveCredential(string profileName, string userName, string password);

        /// <summary>
        /// Marks the profile's online credential as not to be used, which is separate from deleting
        /// it.
        /// </summary>
        void IgnoreOnlineCredential(string profileName);

        void SaveOfflineCredential(string profileName, string userName, string password);

        /// <summary>
        /// Removes the stored credentials of every profile.
        /// </summary>
        void Clear();

        void DeleteOnlineCredential(string profileName);

        /// <summary>
        /// Opens a login dialog. Awaiting this method will return the user's input.
        /// </summary>
        /// <returns>The user's input.</returns>
        Task<CredentialInformation> OpenLoginDialogAsync();
    }
}
