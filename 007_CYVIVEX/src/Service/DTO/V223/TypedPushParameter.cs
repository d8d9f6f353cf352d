/*
 * A push parameter carrying one value of type T; the contract name is built from T.
 */
using System.Runtime.Serialization;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.Service.DTO.V223
{
    [DataContract(Name = "{0}PushParameter")]
    public class TypedPushParameter<T> : PushParameter
    {
        public TypedPushParameter()
        {
        }

        /// <summary>
        /// Stores the underlying integer of the PushParameterID value in ParameterID.
        /// </summary>
        public TypedPushParameter(PushParameterID id)
        {
            this.ParameterID = (int) id;
        }

        [DataMember]
        public virtual T Value { get; set; }
    }
}
