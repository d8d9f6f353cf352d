using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CYVIVEX.Service.DTO.V250
{
    [Serializable]
    [DataContract]
    public class BCClientConfigurationEnvelope
    {
        [DataMember()]
        public bool RestrictAccounts // Whether the BC is limited to the (preloaded) accounts
        {
            get;
            set;
        }

        [DataMember()]
        public int SettingRestrictionLevel // 0: standard presets only; 1: admin; ...
        {
            get;
            set;
        }

        [DataMember()]
        public PreSet SettingConfiguration // The basic combination of exactly one of the allowed envs / times / rulesets / workingsets
        {
            get;
            set;
        }

        [DataMember()]
        public PreSet[] SharedPresets // Pre-define settings that can be activated by filebus.pef
        {
            get;
            set;
        }

        [DataMember()]
        public UserAccountData[] Accounts // ALL available accounts (pre-loaded ones and additionally registered ones)
        {
            get;
            set;
        }
    }

    /// <summary>
    /// A named group of typed settings, used both as the active configuration and as a selectable
    /// preset.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PreSet
    {
        [DataMember()]
        public String Name
        {
            get;
            set;
        }

        [DataMember()]
        public Setting[] Settings
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Every closed SettingValue&lt;T&gt; sent over the wire must be listed in both KnownType and
    /// XmlInclude. Otherwise DataContractSerializer or XmlSerializer rejects it. Only int, double,
    /// string and bool are listed.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(SettingValue<int>))]
    [KnownType(typeof(SettingValue<double>))]
    [KnownType(typeof(SettingValue<string>))]
    [KnownType(typeof(SettingValue<bool>))]
    [XmlInclude(typeof(SettingValue<int>))]
    [XmlInclude(typeof(SettingValue<string>))]
    [XmlInclude(typeof(SettingValue<double>))]
    [XmlInclude(typeof(SettingValue<bool>))]
    public abstract class Setting
    {
        [DataMember()]
        public String Name
        {
            get;
            set;
        }
    }

    /// <summary>
    /// {0} is replaced by the data contract name of T, so SettingValue&lt;int&gt; is written as
    /// SettingOfint. Changing the pattern changes the wire names peers expect.
    /// </summary>
    [Serializable]
    [DataContract(Name = "SettingOf{0}")]
    public class SettingValue<T> : Setting
    {
        [DataMember()]
        public T Value
        {
            get;
            set;
        }
    }

    [Serializable]
    [DataContract]
    public class UserAccountData
    {
        [DataMember()]
        public string Username
        {
            get;
            set;
        }

        [DataMember()]
        public int SettingRestrictionLevel // 0: standard presets only; 1: admin; ...
        {
            get;
            set;
        }

        [DataMember()]
        public PreSet SettingConfiguration // The basic combination of exactly one of the allowed envs / times / rulesets / workingsets
        {
            get;
            set;
        }

        /// <summary>
        /// An empty array falls back to the standard presets of the envelope.
        /// </summary>
        [DataMember()]
        public PreSet[] SharedPresets // Pre-defined settings that can be activated (might be empty -> standard settable presets of the BC client configuration are allowed)
        {
            get;
            set;
        }
    }


}
