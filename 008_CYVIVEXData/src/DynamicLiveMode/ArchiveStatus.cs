/*
 * Two archive states with fixed values: ACTIVE as 0 and ARCHIVED as 1.
 */
namespace CYVIVEX.Data.DynamicLiveMode
{
    public enum ArchiveStatus
    {
        ACTIVE = 0,
        ARCHIVED = 1
    }
}
