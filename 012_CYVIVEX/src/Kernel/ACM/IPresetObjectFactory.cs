/*
 * Declares creation methods for a configuration envelope, named generic setting values, user
 * account data and presets.
 */
using CYVIVEX.Service.DTO.V250;

namespace CYVIVEX.Kernel.ACM
{
  public interface IPresetObjectFactory
  {
    BCClientConfigurationEnvelope CreateEnvelope();
    SettingValue<T> CreateSetting<T>(string name, T value);
    UserAccountData CreateUserAccountData(string userName);
    PreSet CreatePreset();
  }
}
