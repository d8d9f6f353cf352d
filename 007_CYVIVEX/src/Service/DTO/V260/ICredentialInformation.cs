/*
 * Settable user name and password pair for authentication.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Service.DTO.V260
{
    public interface ICredentialInformation
    {
        string Password { get; set; }
        string UserName { get; set; }
    }
}
