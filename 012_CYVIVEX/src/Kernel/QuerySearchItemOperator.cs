namespace CYVIVEX.Kernel
{
  /// <summary>
  /// Different comparison operators for selection defnitoion in querires.
  /// </summary>
  public enum QuerySearchItemOperator
  {
    /// <summary>
    /// Equals
    /// </summary>
    Equals = 0,

    /// <summary>
    /// Like 
    /// </summary>
    Like = 1,

    /// <summary>
    /// Greater then
    /// </summary>
    GreaterThan = 2,

    /// <summary>
    /// Lower than
    /// </summary>
    LowerThan = 3,

    /// <summary>
    /// Greater and equals than
    /// </summary>
    GreaterAndEqualThan = 4,

    /// <summary>
    /// Lower and equals then
    /// </summary>
    LowerAndEqualThan = 5,

    /// <summary>
    /// Not equal
    /// </summary>
    NotEqual = 6,

    /// <summary>
    /// Is IsNull
    /// </summary>
    IsNull = 7,

    /// <summary>
    /// Is not null
    /// </summary>
    IsNotNull = 8,

    /// <summary>
    /// Is in
    /// </summary>
    IsIn = 9,

    /// <summary>
    /// Is not in
    /// </summary>
    IsNotIn = 10,
    /// <summary>
    /// Names the data layer (008) uses.
    /// </summary>
    EqualTo = Equals,
    Equal = Equals,
    Different = NotEqual,
    InSet = IsIn
  }
}
