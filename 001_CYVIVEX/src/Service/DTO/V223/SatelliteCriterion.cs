using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    /// <summary>
    /// a criterion to monitor satellite service changes
    /// (necessary for serialization)
    /// </summary>
    [Serializable]
    [DataContract]
    public class SatelliteCriterion : TypedPushCriterion<Guid>
    {
        /// <summary>
        /// initializes a new instance with the criterion data
        /// </summary>
        public SatelliteCriterion(Guid data)
            :base(data)
        {
        }

        /// <summary>
        /// service method to find out if the specific "parameter" is the same "type" as this Criterion instance
        /// (necessary for serialization)
        /// </summary>
        /// <remarks>
        /// the actual method returns a value reflecting the mentioned compare operation result
        /// </remarks>
        internal override bool SuitAbleCompareCriterion(PushParameter parameter)
        {
            // Only Guid parameters tagged Satellite are comparable. A Login parameter is also a
            // Guid, so the identifier test is required.
            return ((parameter != null) && (parameter is TypedPushParameter<Guid>) && (parameter.ParameterID == (int)PushParameterID.Satellite));
        }
    }
}
