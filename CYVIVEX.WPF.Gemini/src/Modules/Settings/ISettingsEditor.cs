namespace CYVIVEX.WPF.Gemini.Modules.Settings
{
    /// <summary>
    /// A page of the settings dialog: its name, its path in the page tree ("Environment\Database"), and
    /// applying the changes made on it.
    /// </summary>
    public interface ISettingsEditor
    {
        string SettingsPageName { get; }

        string SettingsPagePath { get; }

        void ApplyChanges();
    }
}
