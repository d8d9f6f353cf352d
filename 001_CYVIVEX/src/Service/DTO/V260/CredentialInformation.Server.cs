namespace CYVIVEX.Service.DTO.V260
{
    /// <summary>
    /// Server half of a team member's credentials (the other half is linked from the client contracts): the
    /// domain split off the user name it arrives in; not sent.
    /// </summary>
    public partial class CredentialInformation
    {
        public string DomainName { get; set; }
    }
}
