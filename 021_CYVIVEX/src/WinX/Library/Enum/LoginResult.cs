using CYVIVEX.Service.DTO.V223;

namespace CYVIVEX.WinX.Library.Enum
{
    /// <summary>
    /// Outcome of a login: its category and, when the service answered, its authentication details.
    /// </summary>
    public class LoginResult
    {
        public LoginResultType Type { get; set; }

        public AuthenticationResult AuthenticationResult { get; set; }
    }
}
