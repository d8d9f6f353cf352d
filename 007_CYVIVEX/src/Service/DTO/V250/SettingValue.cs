/*
 * A setting holding one value of type T; for example, an int setting uses the contract name
 * SettingOfint.
 */
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V250
{
    [DataContract(Name = "SettingOf{0}")]
    public class SettingValue<T> : Setting
    {
        [DataMember]
        public T Value { get; set; }
    }
}
