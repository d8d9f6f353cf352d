namespace CYVIVEX.SmartStudio.Modules.DBConnection.Views
{
    /// <summary>
    /// The view the shell finds for DBConnectionSettingsViewModel by its naming convention: the
    /// environment settings page (EnvironmentEditor.Views.EnvironmentSettingsView).
    /// </summary>
    public class DBConnectionSettingsView : EnvironmentEditor.Views.EnvironmentSettingsView
    {
    }
}
