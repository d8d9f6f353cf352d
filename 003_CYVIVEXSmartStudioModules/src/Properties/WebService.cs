namespace CYVIVEX.SmartStudio.Properties
{
    /// <summary>
    /// User settings of the web services page: the IIS Express that hosts the local services and
    /// the web service version last chosen.
    /// </summary>
    internal sealed class WebService : global::System.Configuration.ApplicationSettingsBase
    {
        private static WebService defaultInstance = ((WebService)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new WebService())));

        public static WebService Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\Program Files\\IIS Express\\iisexpress.exe")]
        public string IISExpressExePath
        {
            get { return ((string)(this["IISExpressExePath"])); }
            set { this["IISExpressExePath"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string WebServiceVersion
        {
            get { return ((string)(this["WebServiceVersion"])); }
            set { this["WebServiceVersion"] = value; }
        }
    }
}
