/*
 * Declares the authentication service settings: server name, port, protocol and content service
 * name.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IAutenticationServiceSettings
    {
        string AuthServerName { get; set; }
        int AuthPortNumber { get; set; }
        string AuthProtocol { get; set; }
        string CYVIVEXAuthContentService { get; set; }
    }
}
