/*
 * Client configuration for broadcast: an account restriction flag, a restriction level, a setting
 * preset, shared presets and per-account data.
 */
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V250
{
    [DataContract]
    public class BCClientConfigurationEnvelope
    {
        [DataMember]
        public bool RestrictAccounts { get; set; }
        
        [DataMember]
        public int SettingRestrictionLevel { get; set; }

        [DataMember]
        public PreSet SettingConfiguration { get; set; }

        [DataMember]
        public PreSet[] SharedPresets { get; set; }

        [DataMember]
        public UserAccountData[] Accounts { get; set; }
    }
}
