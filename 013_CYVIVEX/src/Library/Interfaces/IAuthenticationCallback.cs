
/*
 * Authentication kinds (User, Test and Team) and a callback told when authentication starts and
 * when it completes, with a success flag.
 */
namespace CYVIVEX.Library.Interfaces
{
    public enum AuthenticationType
    {
        User,
        Test,
        Team
    }

    public interface IAuthenticationCallback
    {
        void OnAuthenticationStart(AuthenticationEventArgs args);
        void OnAuthenticationCompleted(bool success, AuthenticationEventArgs args);
    }
}
