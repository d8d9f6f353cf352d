using System;
using System.Collections.Generic;
using CYVIVEX.Service.DTO.V223;

namespace CYVIVEX.Push
{
    /// <summary>
    /// Manages cached push data for the receivers
    /// </summary>
    public interface IPushDataManager
    {
        /// <summary>
        /// Clears all cached push data
        /// </summary>
        void ClearCache();

        /// <summary>
        /// Amount of cached push items
        /// </summary>
        int ItemCount { get; }

        /// <summary>
        /// Returns the push content for a receiver
        /// </summary>
        /// <param name="pushID">Optional id of the push event</param>
        /// <param name="failedPushes">Ids of pushes that failed before</param>
        /// <param name="parameters">Push parameters of the receiver</param>
        /// <returns></returns>
        PushEnvelope GetPushData(Guid? pushID, IEnumerable<Guid> failedPushes, IEnumerable<PushParameter> parameters);

        /// <summary>
        /// Adds push data for the receivers matching the criteria
        /// </summary>
        /// <param name="data">Push event data</param>
        /// <param name="criteria">Receiver criteria</param>
        void AddPushData(PushDTO data, IEnumerable<PushCriterion> criteria);
    }
}
