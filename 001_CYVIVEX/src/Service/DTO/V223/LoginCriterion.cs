using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    /// <summary>
    /// a criterion to monitor logins
    /// </summary>
    [Serializable]
    [DataContract]
    public class LoginCriterion : TypedPushCriterion<Guid>
    {
        /// <summary>
        /// initializes a new instance with the criterion data
        /// </summary>
        public LoginCriterion(Guid data)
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
            // Only Guid parameters tagged Login are comparable. Satellite parameters share the
            // Guid type and are rejected by the identifier.
            return ((parameter != null) && (parameter is TypedPushParameter<Guid>) && (parameter.ParameterID == (int)PushParameterID.Login));
        }
    }
}
