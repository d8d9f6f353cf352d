/*
 * Keeps the start page's recent connections and recent projects as user-scoped settings through
 * ApplicationSettingsBase, reached through the single Default instance.
 */
using System.Collections.Generic;

namespace CYVIVEX.SmartStudio.Modules.DBConnection
{
    /// <summary>
    /// User settings of the start page: the recent connections and projects.
    /// </summary>
    internal sealed class RecentSettings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that access from several threads is serialized.
        /// </summary>
        private static RecentSettings defaultInstance = ((RecentSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new RecentSettings())));

        public static RecentSettings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The default is the XML of an empty list, so a user with no saved settings gets an empty
        /// list rather than null.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfDBSettingsProxy xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public List<DBSettingsProxy> DBSettings
        {
            get { return ((List<DBSettingsProxy>)(this["DBSettings"])); }
            set { this["DBSettings"] = value; }
        }

        /// <summary>
        /// Has the same empty-list default as DBSettings. As with any ApplicationSettingsBase
        /// value, changes persist only when Save is called on Default.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfProjectSettingsProxy xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public List<ProjectSettingsProxy> ProjectSettings
        {
            get { return ((List<ProjectSettingsProxy>)(this["ProjectSettings"])); }
            set { this["ProjectSettings"] = value; }
        }
    }
}
