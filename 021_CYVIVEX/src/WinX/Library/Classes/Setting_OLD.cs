/*
 * Data contract with three serialized string members (name, language and web service) and a
 * KnownType attribute naming the class itself.
 */
using System.Runtime.Serialization;

namespace CYVIVEX.WinX.Library.Classes
{
    [KnownType(typeof(Setting_OLD))]
    [DataContract]
    public class Setting_OLD
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public string WebService { get; set; }
    }
}
