/*
 * View models for single named import settings, serializable as data contracts with object
 * references preserved. The base holds a group and a key. The boolean and string subclasses add a
 * value whose change raises property change and notifies the owning worksheet through
 * OnConfigurationUpdated. Equality and hash code use only the runtime type and SettingKey.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.SmartStudio.Modules.OleDBModelImport.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.ViewModels
{
    [Serializable]
    [KnownType(typeof(BooleanSettingViewModel))]
    [KnownType(typeof(StringSettingViewModel))]
    [DataContract(IsReference=true)]
    public class SettingViewModel : ViewModelBase
    {
        string _settingsGroup;
        string _settingKey;
        public SettingViewModel(string settingsGroup, string settingKey)
        {
            _settingsGroup = settingsGroup;
            _settingKey = settingKey;
        }
        /// <summary>
        /// Not a DataMember, so it is lost on deserialization. Until it is set again, value changes
        /// only raise property change and never reach the worksheet.
        /// </summary>
        public OleDBModelImportViewModel Worksheet { get; set; }

        [DataMember]
        public string SettingsGroup { get => _settingsGroup; set => _settingsGroup = value; }
        [DataMember]
        public string SettingKey
        {
            get => _settingKey;
            set
            {
                if (_settingKey == value) return;
                _settingKey = value;
                NotifyOfPropertyChange(() => SettingKey);
            }
        }

        /// <summary>
        /// The group and the value are ignored. Boolean settings with key "X" in groups "A" and "B"
        /// are equal, but a string setting with key "X" is not equal to them.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null  || obj.GetType() != GetType())
                return false;

            var sobj = (SettingViewModel)obj;

            if (SettingKey != sobj.SettingKey) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return 13 + (SettingKey != null ? 7 * SettingKey.GetHashCode() : 0);
        }
    }
    [Serializable]
    [DataContract(IsReference=true)]
    public class BooleanSettingViewModel : SettingViewModel
    {
        bool _value;

        public BooleanSettingViewModel(string settingsGroup, string settingKey, bool value) : base(settingsGroup, settingKey)
        {
            // The constructor writes the field directly, so the initial value triggers neither
            // notification nor worksheet callback.
            _value = value;
        }
        [DataMember]
        public bool Value
        {
            get => _value;
            set
            {
                // Assigning the current value does nothing, which avoids redundant worksheet
                // updates.
                if (_value == value) return;
                _value = value;
                NotifyOfPropertyChange(() => Value);
                Worksheet?.OnConfigurationUpdated(this);
            }
        }
    }

    [Serializable]
    [DataContract(IsReference=true)]
    public class StringSettingViewModel : SettingViewModel
    {
        string _value;

        public StringSettingViewModel(string settingsGroup, string settingKey, string value) : base(settingsGroup, settingKey)
        {
            _value = value;
        }
        [DataMember]
        public string Value
        {
            get => _value;
            set
            {
                // Strings compare by content, so assigning identical text does not trigger an
                // update.
                if (_value == value) return;
                _value = value;
                NotifyOfPropertyChange(() => Value);
                Worksheet?.OnConfigurationUpdated(this);
            }
        }
    }
}
