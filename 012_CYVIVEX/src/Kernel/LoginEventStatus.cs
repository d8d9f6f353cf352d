/*
 * Login event outcome codes, numbered 0 to 4 in declaration order.
 */
namespace CYVIVEX.Kernel
{
  public enum LoginEventStatus
  {
    Undefined,
    InvalidDevice,
    InvalidLogin,
    DeviceLocked,
    InvalidPassword
  }
}
