/*
 * Connection settings for the authentication service: server name, port, protocol, a content
 * service string and the ServiceConfig binding.
 */
using CYVIVEX.Library.Enum;

namespace CYVIVEX.Library.Interfaces
{
    public interface IAutenticationServiceSettings
    {
        string AuthServerName { get; set; }
        int AuthPortNumber { get; set; }
        string AuthProtocol { get; set; }
        string CYVIVEXAuthContentService { get; set; }
        ServiceConfig AuthServiceConfig { get; set; }
    }
}
