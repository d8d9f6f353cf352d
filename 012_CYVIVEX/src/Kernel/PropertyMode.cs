/*
 * Three modes 0 to 2; undefined equals initialize, so both compare equal.
 */
namespace CYVIVEX.Kernel
{
  public enum PropertyMode
  {
    initialize = 0,
    active = 1,
    reInitialize = 2,
    undefined = initialize
  }

}
