/*
 * Modes group by hundreds: Walk is 100 with sub-modes 110 and 120, and Drive is 200 with 210 and
 * 220.
 */
namespace CYVIVEX.WinX
{
    public enum DirectionsMode
    {
        Undefined = -1,
        NotChanged = 0,

        Walk = 100,
        Walk_OnTrack = 110,
        Walk_OffTrack = 120,

        Drive = 200,
        Drive_OnRoad = 210,
        Drive_OffRoad = 220
    }
}
