/*
 * Rights spaced by tens; Edit and None alias Write and NoRight.
 */
namespace CYVIVEX.Kernel
{
  public enum UserRights
  {
    NoRight = 0,
    Read = 10,
    Write = 20,
    RestrictiveRead = 30,
    RestrictiveNoRight = 40,
    Edit = Write,
    None = NoRight
  }
}
