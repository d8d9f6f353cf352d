using System;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Positioning
{
    /// <summary>
    /// Interface that needs to be implemented in order to provide capability for delivering positions, orientations
    /// or other location relevant data.
    /// </summary>
    public interface ILocationSystem
    {
        /// <summary>Event, that should be fired if the status of the system changed</summary>
        event EventHandler<LocationStatus> StatusChanged;

        /// <summary>Starting the corresponding Location System, giving access to the specific ILocationPublisher 
        /// (which has to call other LocationManagers indirect through the Location Manager Provider)</summary>
        void Start(ILocationPublisher publisher, ILocationSettings settings);

        /// <summary>Stopping the corresponding Location System, giving access to the ILocationPublisher</summary>
        void Stop(ILocationPublisher publisher);

        /// <summary>If the user changes a Setting, that might be important for location detection, this event can be subscribed and implemented</summary>
        void OnLocationSettingChanged(ILocationSettings settings, string settingName);
    }
}
