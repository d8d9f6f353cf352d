/*
 * Arguments for a push exchange: the identifiers of failed pushes as strings, and the push
 * parameters.
 */
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V223
{
    [DataContract]
    public class PushDataArguments
    {
        [DataMember]
        public string[] FailedPushes { get; set; }

        [DataMember]
        public PushParameter[] PushParams { get; set; }
    }
}
