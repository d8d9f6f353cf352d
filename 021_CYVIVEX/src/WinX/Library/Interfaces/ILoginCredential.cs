/*
 * Read-only user name and password pair for logging in.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface ILoginCredential
    {
        string Password { get; }

        string UserName { get; }
    }
}
