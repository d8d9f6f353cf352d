/*
 * One setting stored as user, key and string value.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface ISettingsItem
    {
        string User { get; set; }
        string Key { get; set; }
        string Value { get; set; }
    }
}
