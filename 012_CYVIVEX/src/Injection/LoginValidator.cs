namespace CYVIVEX.Injection
{
    /// <summary>
    /// Checks a password for the login it was created for.
    /// </summary>
    public abstract class LoginValidator
    {
        protected LoginValidator(ILogin login)
        {
            Login = login;
        }

        protected ILogin Login { get; private set; }

        public abstract bool ValidatePassword(string password);
    }
}
