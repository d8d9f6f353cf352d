using System.Collections.Generic;

namespace CYVIVEX.Kernel
{
  /// <summary>
  /// List of predefined operators for the Meta Classification Interface.
  /// </summary>
  public enum RuleOperator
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
    /// Greater than
    /// </summary>
    GreaterThan = 2,

    /// <summary>
    /// Lower than
    /// </summary>
    LowerThan = 3,

    /// <summary>
    /// Contains
    /// </summary>
    Includes = 4,

    /// <summary>
    /// Does not contain
    /// </summary>
    Excludes = 5,

    /// <summary>
    /// Includes not more than one part (n <= 1) of a given string.
    /// </summary>
    DoesNotIncludeMoreThanOne = 6,


    /// <summary>
    /// Transforms all characters of a given string to upper case.
    /// </summary>
    UpperCase = 10,

    /// <summary>
    /// Transforms all characters of a given string to lower case.
    /// </summary>
    LowerCase = 11,

    /// <summary>
    /// Begins with
    /// </summary>
    StartsWith = 12,

    /// <summary>
    /// Ends with
    /// </summary>
    EndsWith = 13,

    /// <summary>
    /// Change value until value is unique
    /// </summary>
    ValueIsUnique = 20
  }
}
