using System.Collections.Generic;

namespace CYVIVEX.WinX.Positioning
{
    /// <summary>
    /// Lets the running location systems that check locations of the given type pass each new
    /// reading through in turn; a checker that returns null drops the reading.
    /// </summary>
    public class PlausibilityManager
    {
        private static readonly PlausibilityManager instance = new PlausibilityManager();

        public static PlausibilityManager Instance
        {
            get { return instance; }
        }

        public T GetCheckedLocation<T>(IEnumerable<ILocationSystem> systems, T location) where T : BaseLocation
        {
            foreach (ILocationSystem system in systems)
            {
                if (location == null)
                    break;

                ILocationChecker<T> checker = system as ILocationChecker<T>;
                if (checker != null)
                    location = checker.GetCheckedLocation(location);
            }
            return location;
        }
    }
}
