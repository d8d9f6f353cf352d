/*
 * Location source modes; UseAll is 0 and therefore the default.
 */
namespace CYVIVEX.Library.Enum
{
    public enum LocationMode
    {
        UseAll = 0,
        ManualOnly = 1,
        BeaconProximity = 2,
        MarkerOnly = 3
    }
}
