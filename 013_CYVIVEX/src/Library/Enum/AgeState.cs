/*
 * default(AgeState) is New, with value 0; Undefined is -1, and the other values are spaced apart.
 */
namespace CYVIVEX.Library.Enum
{
    public enum AgeState
    {
        Undefined = -1,
        New = 0,
        Outdated = 5,
        Old = 10
    }
}
