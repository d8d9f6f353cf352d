using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    /// <summary>
    /// Plain holder for the authentication server's connection settings.
    /// </summary>
    public class AuthenticationServiceSettings : IAutenticationServiceSettings
    {
        public string AuthServerName { get; set; }
        public int AuthPortNumber { get; set; }
        public string AuthProtocol { get; set; }
        public string CYVIVEXAuthContentService { get; set; }
    }
}
