namespace CYVIVEX.WinX.Library.Interfaces
{
    /// <summary>
    /// Base of each settings group; SettingsChanged is for persisted values, SoftSettingsChanged
    /// for values that are not saved.
    /// </summary>
    public interface ISettingsBase
    {
        /// <summary>
        /// This event occures when settings property is changed. Though the setting is not saved here automatically.
        /// </summary>
        event SettingsChangedHandler SettingsChanged;
        /// <summary>
        /// This event occures when a soft settings property is changed. (not for saving
        /// </summary>
        event SettingsChangedHandler SoftSettingsChanged;
        /// <summary>
        /// Notifies the base implementation that a setting has changed and will be saved afterwards.
        /// Implementations of this invoke custom functionalit by settings.
        /// </summary>
        /// <param name="propertyName">Property name of the changed property.</param>
        void OnSettingsChanged(string propertyName);
        /// <summary>
        /// Notifies the base implementation that a soft setting has changed and will not be saved afterwards.
        /// Implementations of this invoke custom functionalit by settings.
        /// </summary>
        /// <param name="propertyName">Property name of the changed property.</param>
        void OnSoftSettingsChanged(string propertyName);
        /// <summary>
        /// Saves the current values.
        /// </summary>
        void Persist();
    }

    /// <summary>
    /// propertyName names the changed property.
    /// </summary>
    public delegate void SettingsChangedHandler(ISettingsBase sender, string propertyName);
}
