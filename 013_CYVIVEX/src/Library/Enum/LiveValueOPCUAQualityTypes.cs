/*
 * OPC UA quality types; Good is 0 and the default, and Unknown is -1.
 */
namespace CYVIVEX.Library.Enum
{
    public enum LiveValueOPCUAQualityTypes
    {
        Uncertain = 20,
        Bad = 10,
        Good = 0,
        Unknown = -1
    }
}
