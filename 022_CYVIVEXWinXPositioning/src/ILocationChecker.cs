/*
 * Takes a location of one BaseLocation-derived type and returns one of that type.
 */
namespace CYVIVEX.WinX.Positioning
{
    public interface ILocationChecker<T> where T : BaseLocation
    {
        T GetCheckedLocation(T location);
    }
}
