/*
 * Read-only user name and profile name for a remote support login.
 */
namespace CYVIVEX.Library.Interfaces
{
    public interface IRemoteSupportLoginArgs
    {
        string Username { get; }
        string ProfileName { get; }
    }
}
