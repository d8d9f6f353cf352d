/*
 * Declares the two events that carry position and orientation updates to subscribers.
 */
using System;
using CYVIVEX.WinX.Positioning.Classes;

namespace CYVIVEX.WinX.Positioning
{
    public interface ILocationPublisher
    {
        event EventHandler<Position> PositionChanged;
        event EventHandler<Orientation> OrientationChanged;
    }
}
