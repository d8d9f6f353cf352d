/*
 * Supplies the Database page under Environment in the settings editor, binding three tool paths
 * and a base URL directly to the DBConnection application settings. Each setter writes straight
 * into Properties.DBConnection.Default and raises a change notification, but nothing is persisted
 * until ApplyChanges calls Save. The two Select methods open a file picker filtered to a single
 * executable, starting in a 64-bit or 32-bit install folder by process bitness, and store the
 * chosen full path through the matching setter.
 */
using CYVIVEX.SmartStudio.Properties;
using System;
using CYVIVEX.SmartModelling.UI.ViewModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Forms;
using FolderBrowserDialog = Microsoft.Win32.OpenFileDialog;
using DialogResult = System.Windows.Forms.DialogResult;

namespace CYVIVEX.SmartStudio.Modules.DBConnection.ViewModels
{
    /// <summary>
    /// NonShared gives each import a new instance; the values themselves live in the shared
    /// settings object, not in the view model.
    /// </summary>
    [Export(typeof(CYVIVEX.WPF.Gemini.Modules.Settings.ISettingsEditor))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DBConnectionSettingsViewModel : ViewModelBase, CYVIVEX.WPF.Gemini.Modules.Settings.ISettingsEditor
    {
        public DBConnectionSettingsViewModel()
        { }

        #region ISettingsEditor Members

        public string SettingsPageName => "Database";

        public string SettingsPagePath => "Environment";

        /// <summary>
        /// Saves every change made through the setters; without this call the edits stay in memory
        /// only.
        /// </summary>
        public void ApplyChanges()
        {
            Properties.DBConnection.Default.Save();
        }

        #endregion

        #region SQL Package

        public string SQLPackageExePath
        {
            get => Properties.DBConnection.Default.SQLPackageExePath;
            set
            {
                Properties.DBConnection.Default.SQLPackageExePath = value;
                NotifyOfPropertyChange(() => SQLPackageExePath);
            }
        }

        public void SelectSQLPackageExePath()
        {
            // FolderBrowserDialog is aliased to the WPF OpenFileDialog, so FileName is a full path
            // to the executable, not a folder.
            var dlg = new FolderBrowserDialog();
            if (Environment.Is64BitProcess)
                dlg.InitialDirectory = "C:\\Program Files\\Microsoft SQL Server\\140\\DAC\\bin";
            else
                dlg.InitialDirectory = "C:\\Program Files (x86)\\Microsoft SQL Server\\140\\DAC\\bin";
            dlg.Filter = "SqlPackage.exe|SqlPackage.exe";
            // ShowDialog returns a nullable bool; cancelling yields false and the stored path is
            // left as it was.
            if (dlg.ShowDialog() == true)
            {
                var folder = dlg.FileName;
                // Assigning through the property, not the settings field, makes sure the bound
                // view receives the change notification.
                this.SQLPackageExePath = folder;
            }
        }

        #endregion

        #region AzCopy

        public string AzCopyExePath
        {
            get => Properties.DBConnection.Default.AzCopyExePath;
            set
            {
                Properties.DBConnection.Default.AzCopyExePath = value;
                NotifyOfPropertyChange(() => AzCopyExePath);
            }
        }

        public void SelectAzCopyExePath()
        {
            var dlg = new FolderBrowserDialog();
            if (Environment.Is64BitProcess)
                dlg.InitialDirectory = "C:\\Program Files\\Microsoft SDKs\\Azure\\AzCopy";
            else
                dlg.InitialDirectory = "C:\\Program Files (x86)\\Microsoft SDKs\\Azure\\AzCopy";
            dlg.Filter = "AzCopy.exe|AzCopy.exe";
            if (dlg.ShowDialog() == true)
            {
                var folder = dlg.FileName;
                this.AzCopyExePath = folder;
            }
        }

        #endregion

        #region Azure Blob base URL

        public string AzureBlobBaseUrl
        {
            get => Properties.DBConnection.Default.AzureBlobBaseUrl;
            set
            {
                Properties.DBConnection.Default.AzureBlobBaseUrl = value;
                NotifyOfPropertyChange(() => AzureBlobBaseUrl);
            }
        }

        #endregion
    }
}
