namespace CYVIVEX.Kernel
{
  /// <summary>
  /// The scope visibility enumeration for the previous COMOS kernel versions (ACM1).
  /// </summary>
  public enum PropertyScopes
  {
    /// <summary>
    /// Undefined scope visibility.
    /// </summary>
    ScopeUndefined = -1,

    /// <summary>
    /// Administration are privilege.
    /// </summary>
    ScopeAdmin = 0,

    /// <summary>
    /// Simple privilege are for general users.
    /// </summary>
    ScopeSimple = 1,

    /// <summary>
    /// ACM application privilege
    /// </summary>
    ScopeACM = 2
  }
}
