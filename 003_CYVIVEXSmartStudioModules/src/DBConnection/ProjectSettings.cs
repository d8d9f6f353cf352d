/*
 * A recent-project entry for the start page. It raises change notification on IsEnabled so the
 * view can follow it, and converts to and from ProjectSettingsProxy for storage.
 */
using Caliburn.Micro;

namespace CYVIVEX.SmartStudio.Modules.DBConnection
{
    /// <summary>
    /// A recent project of the start page (a .smp file); disabled when the file is gone.
    /// </summary>
    public class ProjectSettings : PropertyChangedBase, IProjectSetting
    {
        private bool _isEnabled;

        public string Name { get; set; }

        public string FileName { get; set; }

        public bool IsDummy { get; set; }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                NotifyOfPropertyChange(() => IsEnabled);
            }
        }

        public ProjectSettingsProxy Proxy
        {
            get { return new ProjectSettingsProxy(this); }
        }

        /// <summary>
        /// Only Name and FileName come back from storage; IsEnabled and IsDummy keep their current
        /// values.
        /// </summary>
        public void ConstructFromProxy(ProjectSettingsProxy proxy)
        {
            Name = proxy.Name;
            FileName = proxy.FileName;
        }

        public override bool Equals(object obj)
        {
            var other = obj as ProjectSettings;
            // Compares through freshly built proxies, so two entries are equal exactly when their
            // FileName matches; Name and IsDummy play no part.
            return other != null && other.Proxy.Equals(Proxy);
        }

        public override int GetHashCode()
        {
            return Proxy.GetHashCode();
        }
    }
}
