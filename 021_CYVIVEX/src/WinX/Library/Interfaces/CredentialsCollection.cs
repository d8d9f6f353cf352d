using System.Collections.Generic;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.WinX.Library.Interfaces
{
    /// <summary>
    /// The credentials of the signed-in user, and whether they belong to a team.
    /// </summary>
    public class CredentialsCollection
    {
        public List<CredentialInformation> Credentials { get; set; }

        public bool IsTeam { get; set; }
    }
}
