/*
 * Names the three kinds of authentication: user, test and team.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public enum AuthenticationType
    {
        User,
        Test,
        Team
    }
}
