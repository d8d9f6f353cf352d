using System;

namespace CYVIVEX.Positioning
{
    /// <summary>
    /// Interface that needs to be fullfilled in order to provide a new location
    /// </summary>
    public interface ILocationProvider
    {
        /// <summary>Event, that should be fired if the location changed, given that the UsageState has changed correseponding to the Source of this Provider</summary>
        event EventHandler<BaseLocation> LocationChanged;

        /// <summary>The corresponding LocationSource of this Location-Provider</summary>
        LocationSource Source { get; }
    }
}
