/*
 * Default IPresetObjectFactory that PresetAgent uses to create the DTO objects; each method
 * returns a new, plain instance, with only the given name or username filled in.
 */
using CYVIVEX.Service.DTO.V250;

namespace CYVIVEX.Kernel.ACM
{
    internal class PresetObjectFactory : IPresetObjectFactory
    {
        public virtual BCClientConfigurationEnvelope CreateEnvelope()
        {
            return new BCClientConfigurationEnvelope();
        }

        /// <summary>
        /// Returns SettingValue&lt;T&gt;, which PresetAgent stores as a Setting.
        /// </summary>
        public virtual SettingValue<T> CreateSetting<T>(string name, T value)
        {
            return new SettingValue<T>() { Name = name, Value = value };
        }

        public virtual UserAccountData CreateUserAccountData(string userName)
        {
            return new UserAccountData() { Username = userName };
        }

        public virtual PreSet CreatePreset()
        {
            return new PreSet();
        }
    }
}
