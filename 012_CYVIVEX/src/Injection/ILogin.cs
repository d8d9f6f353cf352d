namespace CYVIVEX.Injection
{
    /// <summary>
    /// A login that a <see cref="LoginValidator"/> can check.
    /// </summary>
    public interface ILogin
    {
    }

    /// <summary>
    /// A login belonging to a Windows domain.
    /// </summary>
    public interface IDomainLogin : ILogin
    {
    }
}
