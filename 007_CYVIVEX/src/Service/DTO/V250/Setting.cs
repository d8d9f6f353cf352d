/*
 * The abstract named setting. Typed values of int, double, string and bool are registered with
 * both serializers, so an array typed as Setting can carry any of them.
 */
using System.Diagnostics.Contracts;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CYVIVEX.Service.DTO.V250
{
    [DataContract]
    [KnownType(typeof (SettingValue<int>))]
    [KnownType(typeof (SettingValue<double>))]
    [KnownType(typeof (SettingValue<string>))]
    [KnownType(typeof (SettingValue<bool>))]
   
    [XmlInclude(typeof (SettingValue<int>))]
    [XmlInclude(typeof (SettingValue<string>))]
    [XmlInclude(typeof (SettingValue<double>))]
    [XmlInclude(typeof (SettingValue<bool>))]
    public abstract class Setting
    {
        [DataMember]
        public string Name { get; set; }
    }
}
