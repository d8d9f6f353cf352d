/*
 * Takes a location and returns a checked one of the same BaseLocation-derived type.
 */
namespace CYVIVEX.Positioning
{
    public interface ILocationChecker<T> where T : BaseLocation
    {
        T GetCheckedLocation(T location);
    }
}
