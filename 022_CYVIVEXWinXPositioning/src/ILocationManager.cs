/*
 * Contract for the central location service: publishes position and orientation, reports status,
 * exposes current values, and is set up or torn down explicitly.
 */
using System;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Positioning.BeaconUtils;

namespace CYVIVEX.WinX.Positioning
{
    public interface ILocationManager : ILocationPublisher
    {
        event EventHandler<LocationStatus> StatusChanged;

        Position CurrentPosition { get; set; }
        Orientation CurrentOrientation { get; }
        LocationStatus LastStatus { get; }

        void Initialize();
        void Deinitialize();
    }
}
