using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V264
{
    /// <summary>
    /// A live value attribute, identified by its key.
    /// </summary>
    [DataContract]
    public class LiveValueAttribute
    {
        [DataMember]
        public string Key { get; set; }
    }
}
