/*
 * Bundles credential entries with a flag marking the set as a team's.
 */
using System.Collections.Generic;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.Library.Interfaces
{
    public class CredentialsCollection
    {
        public List<CredentialInformation> Credentials { get; set; }

        public bool IsTeam { get; set; }
    }
}
