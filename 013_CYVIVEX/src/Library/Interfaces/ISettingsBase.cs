/*
 * Base for settings groups: two change events, SettingsChanged and SoftSettingsChanged, each
 * raised through its matching On method with the property name, plus Persist.
 */
namespace CYVIVEX.Library.Interfaces
{
    public delegate void SettingsChangedHandler(ISettingsBase sender, string propertyName);

    public interface ISettingsBase
    {
        event SettingsChangedHandler SettingsChanged;
        event SettingsChangedHandler SoftSettingsChanged;

        void OnSettingsChanged(string propertyName);
        void OnSoftSettingsChanged(string propertyName);
        void Persist();
    }
}
