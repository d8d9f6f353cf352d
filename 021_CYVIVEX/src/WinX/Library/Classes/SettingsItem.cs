/*
 * Plain settable record of a user, a key and a value, all strings with no validation.
 */
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    public class SettingsItem : ISettingsItem
    {
        public string User { get; set; }

        public string Key { get; set; }

        public string Value { get; set; }
    }
}
