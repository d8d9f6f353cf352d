/*
 * A named preset that groups a set of settings.
 */
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V250
{
    [DataContract]
    public class PreSet
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Setting[] Settings { get; set; }
    }
}
