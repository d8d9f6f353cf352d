using System;
using System.Collections.Generic;
using CYVIVEX.WinX.Library.Enum;

namespace CYVIVEX.WinX.Positioning
{
    /// <summary>
    /// Which sources a location mode accepts and which location systems it runs. Positions given
    /// directly (LLA) and the orientation sensor count in both modes; GPS and beacons only with
    /// UseAll. The systems are the device's: the app registers their types per mode, and each
    /// needs a public parameterless constructor.
    /// </summary>
    public class LocationModeTable
    {
        private static readonly LocationModeTable instance = new LocationModeTable();

        private readonly Dictionary<LocationMode, LocationSource[]> sources = new Dictionary<LocationMode, LocationSource[]>
        {
            { LocationMode.UseAll, new[] { LocationSource.OrientationSensor, LocationSource.GPS, LocationSource.LLA, LocationSource.BeaconProximity } },
            { LocationMode.ManualOnly, new[] { LocationSource.OrientationSensor, LocationSource.LLA } }
        };

        private readonly Dictionary<LocationMode, HashSet<Type>> systems = new Dictionary<LocationMode, HashSet<Type>>();

        public static LocationModeTable Instance
        {
            get { return instance; }
        }

        public IEnumerable<LocationSource> GetSourcesFromMode(LocationMode mode)
        {
            LocationSource[] result;
            return sources.TryGetValue(mode, out result) ? result : new LocationSource[0];
        }

        public IEnumerable<Type> GetSystemsFromMode(LocationMode mode)
        {
            lock (systems)
            {
                HashSet<Type> result;
                return systems.TryGetValue(mode, out result) ? new List<Type>(result) : new List<Type>();
            }
        }

        /// <summary>
        /// Registers a location system type (an ILocationSystem) to run in the given mode.
        /// </summary>
        public void RegisterSystem(LocationMode mode, Type systemType)
        {
            lock (systems)
            {
                HashSet<Type> set;
                if (!systems.TryGetValue(mode, out set))
                    systems[mode] = set = new HashSet<Type>();
                set.Add(systemType);
            }
        }
    }
}
