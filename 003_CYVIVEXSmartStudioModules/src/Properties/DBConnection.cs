namespace CYVIVEX.SmartStudio.Properties
{
    /// <summary>
    /// User settings of the database page: the SqlPackage.exe and AzCopy.exe the bacpac and file
    /// system export/import run, and the blob address format ({0} account, {1} container; by
    /// default the Azure blob endpoint of the account, as the cloud file system reaches it).
    /// </summary>
    internal sealed class DBConnection : global::System.Configuration.ApplicationSettingsBase
    {
        private static DBConnection defaultInstance = ((DBConnection)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new DBConnection())));

        public static DBConnection Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\Program Files\\Microsoft SQL Server\\140\\DAC\\bin\\SqlPackage.exe")]
        public string SQLPackageExePath
        {
            get { return ((string)(this["SQLPackageExePath"])); }
            set { this["SQLPackageExePath"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\Program Files\\Microsoft SDKs\\Azure\\AzCopy\\AzCopy.exe")]
        public string AzCopyExePath
        {
            get { return ((string)(this["AzCopyExePath"])); }
            set { this["AzCopyExePath"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://{0}.blob.core.windows.net/{1}")]
        public string AzureBlobBaseUrl
        {
            get { return ((string)(this["AzureBlobBaseUrl"])); }
            set { this["AzureBlobBaseUrl"] = value; }
        }
    }
}
