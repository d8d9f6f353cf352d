/*
 * Contract for a location subsystem: it is started and stopped against a publisher, told of
 * setting changes by name, and raises status updates.
 */
using System;
using CYVIVEX.Kernel.Scanning;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Positioning
{
    public interface ILocationSystem
    {
        event EventHandler<LocationStatus> StatusChanged;

        void Start(ILocationPublisher publisher, ILocationSettings settings);
        void Stop(ILocationPublisher publisher);

        void OnLocationSettingChanged(ILocationSettings settings, string settingName);
    }
}
