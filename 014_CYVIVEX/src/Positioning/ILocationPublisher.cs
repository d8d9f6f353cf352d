using System;

namespace CYVIVEX.Positioning
{
    /// <summary>
    /// Interface for the Published provided by the Positioning.Core and used by the respective LocationManager.
    /// </summary>
    public interface ILocationPublisher
    {
        /// <summary>Event, that should be fired if the position/location changed</summary>
        event EventHandler<Position> PositionChanged;

        /// <summary>Event, that should be fired if the orientation changed</summary>
        event EventHandler<Orientation> OrientationChanged;
    }
}
