/*
 * Higher values mean better connection quality; None is 0 and is the default.
 */
namespace CYVIVEX.Library.Enum
{
    public enum LiveValueConnectionQualityEnum
    {
        Good = 10,
        Ok = 1,
        None = 0,
        Questionable = -10,
        Bad = -100,
    }
}
