using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    /// <summary>
    /// a criterion representing is the sequenctial mode
    /// </summary>
    [Serializable]
    [DataContract]
    public class SequentialCriterion : PushCriterion
    {
        /// <summary>
        /// service method to find out if the specific "parameter" is the same "type" as this Criterion instance
        /// (necessary for serialization)
        /// </summary>
        /// <remarks>
        /// the actual method returns a value reflecting the mentioned compare operation result
        /// </remarks>
        internal override bool SuitAbleCompareCriterion(PushParameter parameter)
        {
            // Every parameter, including null, counts as comparable, so this criterion never
            // filters by type.
            return true;
        }

        internal override bool FullfilledBy(PushParameter parameter)
        {
            // This is always fulfilled, for a single parameter and for any collection, whether
            // empty or null.
            return true;
        }

        internal override bool FullfilledBy(IEnumerable<PushParameter> parameters)
        {
            return true;
        }
    }
}
