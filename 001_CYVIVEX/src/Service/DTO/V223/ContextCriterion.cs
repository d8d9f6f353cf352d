using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    /// <summary>
    /// a criterion to monitor context parameters
    /// </summary>
    /// <remarks>
    /// a "context parameter" is a SSID (no battery level, light sensor data, accelleration, brightness or tilting situation yet)
    /// </remarks>
    [Serializable]
    [DataContract]
    public class ContextCriterion : TypedPushCriterion<String>
    {
        /// <summary>
        /// initializes a new instance with the criterion data
        /// </summary>
        public ContextCriterion(String data)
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
            // Only string parameters tagged Context are comparable. An Application parameter
            // carries the same value type, so the identifier test is what separates the two.
            return ((parameter != null) && (parameter is TypedPushParameter<String>) && (parameter.ParameterID == (int)PushParameterID.Context));
        }
    }
}
