/*
 * A broadcast envelope that carries an array of property values.
 */
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V244
{
    [DataContract]
    public class BCLiveValues : BroadcastEnvelope
    {
        [DataMember]
        public PropertyValue[] Values { get; set; }
    }
}
