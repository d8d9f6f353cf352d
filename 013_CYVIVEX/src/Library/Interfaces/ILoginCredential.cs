/*
 * A read-only user name and password pair, as returned by ICredentialsManager.
 */
namespace CYVIVEX.Library.Interfaces
{
    public interface ILoginCredential
    {
        string Password { get; }

        string UserName { get; }
    }
}
