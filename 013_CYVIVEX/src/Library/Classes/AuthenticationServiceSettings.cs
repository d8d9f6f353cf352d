/*
 * Holds the connection settings for an authentication service as plain settable properties: server
 * name, port number, protocol, a content service string and a service configuration value, with no
 * validation.
 */
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Library.Classes
{
    public class AuthenticationServiceSettings : IAutenticationServiceSettings
    {
        public string AuthServerName
        {
            get;set;
        }

        public int AuthPortNumber
        {
            get;set;
        }

        public string CYVIVEXAuthContentService
        {
            get;set;
        }

        public string AuthProtocol
        {
            get;set;
        }

        public Library.Enum.ServiceConfig AuthServiceConfig
        {
            get;set;
        }
    }
}
