using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    /// <summary>
    /// a criterion to monitor application changes (or updates or whatsoever)
    /// </summary>
    [Serializable]
    [DataContract]
    public class ApplicationCriterion : TypedPushCriterion<String>
    {
        /// <summary>
        /// initializes a new instance with the criterion data
        /// </summary>
        public ApplicationCriterion(String data)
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
            // Only string parameters tagged Application are comparable. A string parameter tagged
            // Context has a matching type but is still rejected by the identifier test.
            return ((parameter != null) && (parameter is TypedPushParameter<String>) && (parameter.ParameterID == (int)PushParameterID.Application));
        }
    }
}
