using System;
using System.Threading.Tasks;

namespace CYVIVEX.Positioning
{
    /// <summary>
    /// Interface for the LocationManager.
    /// 
    /// Notes: 
    /// De-initialization should happen automatically if there is no more subscriber for our position or orientation events.
    /// </summary>
    public interface ILocationManager : ILocationPublisher
    {
        /// <summary>
        /// Is called on each location status change.
        /// </summary>
        event EventHandler<LocationStatus> StatusChanged;

        /// <summary>
        /// Thread safe get and set.
        /// </summary>
        Position CurrentPosition { get; set; }

        /// <summary>
        /// Thread safe get only.
        /// </summary>
        Orientation CurrentOrientation { get; }

        /// <summary>
        /// Provides infos about the last set status.
        /// </summary>
        LocationStatus LastStatus { get; }

        /// <summary>
        /// Offers the current geo physical position.
        /// </summary>
        /// <returns></returns>
        Task<Position> GetCurrentPositionAsync();

        /// <summary>
        /// Initializes the location manager.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Deinitializes the location manager.
        /// </summary>
        void Deinitialize();
    }
}
