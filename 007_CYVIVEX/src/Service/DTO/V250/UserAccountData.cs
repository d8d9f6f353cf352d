/*
 * Per-user settings data: the user's restriction level, own preset and shared presets.
 */
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V250
{
    [DataContract]
    public class UserAccountData
    {
        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public int SettingRestrictionLevel { get; set; }

        [DataMember]
        public PreSet SettingConfiguration { get; set; }

        [DataMember]
        public PreSet[] SharedPresets { get; set; }
    }
}
