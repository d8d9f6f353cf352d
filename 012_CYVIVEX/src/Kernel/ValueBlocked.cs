/*
 * Internal result codes start at 1, so default(ValueBlocked), which is 0, names no member.
 */
namespace CYVIVEX.Kernel {
  internal enum ValueBlocked {
    ok = 1,
    valueIsNull = 2,
    valueIsEqual = 3,
    valueIsInvalid = 4,
    invalidFormat = 5
  }

}
