namespace CYVIVEX.WinX.Library.Interfaces
{
    // This is an interface implemented by classes which
    // want to be notified about login events.
    public interface IAuthenticationCallback
    {
        /// <summary>
        /// Called before sign-in begins.
        /// </summary>
        void OnAuthenticationStart(AuthenticationEventArgs args);
        /// <summary>
        /// Called on success and on failure, so it also ends any waiting state.
        /// </summary>
        void OnAuthenticationCompleted(bool success, AuthenticationEventArgs args);
    }
}
