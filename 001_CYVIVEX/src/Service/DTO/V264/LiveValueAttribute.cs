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

        [DataMember]
        public string Description { get; set; }
    }

    /// <summary>
    /// A live value attribute with its typed value.
    /// </summary>
    [DataContract]
    public class LiveValueAttribute<T> : LiveValueAttribute
    {
        [DataMember]
        public T Value { get; set; }
    }
}
