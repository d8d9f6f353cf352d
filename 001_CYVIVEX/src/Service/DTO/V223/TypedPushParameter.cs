using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    /// <summary>
    /// the typed version of a pushparameter. parameterless constructor needed for serialization
    /// </summary>
	[Serializable]
    [DataContract(Name = "{0}PushParameter")]
    public class TypedPushParameter<T> : PushParameter
    {
        /// <summary>
        /// the typed version of a push parameter. actual data is "null"
        /// </summary>
        public TypedPushParameter()
        {
        }

        /// <summary>
        /// the typed version of a push parameter. actual data is "null"
        /// </summary>
        public TypedPushParameter(PushParameterID id)
        {
            // The enum is stored as its int value, and Value stays at its default until it is
            // assigned.
            this.ParameterID = (int)id;
        }

        /// <summary>
        /// the actual value of one PushParameter instance
        /// </summary>
        [DataMember]
        public virtual T Value { get; set; }
    }
}
