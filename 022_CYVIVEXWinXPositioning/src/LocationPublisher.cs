using System;

namespace CYVIVEX.WinX.Positioning
{
    /// <summary>
    /// Publisher the location manager hands to its location systems: it passes on every position
    /// and orientation the manager has accepted, so a system can use the others' readings.
    /// </summary>
    public class LocationPublisher : ILocationPublisher
    {
        public event EventHandler<Position> PositionChanged;

        public event EventHandler<Orientation> OrientationChanged;

        public void OnPositionChanged(Position position)
        {
            PositionChanged?.Invoke(this, position);
        }

        public void OnOrientationChanged(Orientation orientation)
        {
            OrientationChanged?.Invoke(this, orientation);
        }
    }
}
