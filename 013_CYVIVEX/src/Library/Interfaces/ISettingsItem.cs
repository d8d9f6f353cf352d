/*
 * One stored setting: a string value under a user and a key.
 */
namespace CYVIVEX.Library.Interfaces
{
    public interface ISettingsItem
    {        
        string User { get; set; }        
        string Key { get; set; }
        string Value { get; set; }
    }
}
