using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    /// <summary>
    /// a criterion surrounding a geo context
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class GeoCriterion : PushCriterion
    {
        /// <summary>
        /// geo position inside / outside this worldwide zone
        /// </summary>
        [DataMember]
        public virtual bool Outside { get; set; }

        /// <summary>
        /// service method to find out if the specific "parameter" is the same "type" as this Criterion instance
        /// (necessary for serialization)
        /// </summary>
        /// <remarks>
        /// the actual method returns a value reflecting the mentioned compare operation result
        /// </remarks>
        internal override bool SuitAbleCompareCriterion(PushParameter parameter)
        {
            // Both the GeoData type test and the Geo identifier test are required, because the
            // identifier alone does not fix the value type and the cast in FullfilledBy depends on
            // it.
            return ((parameter != null) && (parameter is TypedPushParameter<GeoData>) && (parameter.ParameterID == (int)PushParameterID.Geo));
        }
    }
}
