/*
 * Backs the "Web Services" page under "Environment" in the settings dialog, exported through MEF
 * with a new instance for each import. The IIS Express path and the chosen version are written
 * straight into WebService.Default and are persisted only when ApplyChanges calls Save. Versions
 * come from CONTENT_*.zip files in the Deploy\Binaries folder under the current directory. They
 * are sorted newest first by text, and either the stored version or, failing that, the first entry
 * is marked active.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.Win32;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Modules.Settings;
using CYVIVEX.SmartStudio.Properties;

namespace CYVIVEX.SmartStudio.Modules.WebServices.ViewModels
{
    [Export(typeof(ISettingsEditor))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class WebServicesSettingsViewModel : ViewModelBase, ISettingsEditor
    {
        private List<VersionViewModel> _availableVersions = new List<VersionViewModel>();
        #region Methods

        public WebServicesSettingsViewModel()
        {
        }

        #endregion

        #region Properties

        public string SettingsPageName
        {
            get { return "Web Services"; }
        }

        public string SettingsPagePath
        {
            get { return "Environment"; }
        }

        #endregion

        #region Methods

        public void ApplyChanges()
        {
            CYVIVEX.SmartStudio.Properties.WebService.Default.Save();
        }

        #endregion

        #region IIS Exe Path

        public string IISExpressExePath
        {
            get { return CYVIVEX.SmartStudio.Properties.WebService.Default.IISExpressExePath; }
            set
            {
                CYVIVEX.SmartStudio.Properties.WebService.Default.IISExpressExePath = value;
                NotifyOfPropertyChange(() => IISExpressExePath);
            }
        }

        public void SelectIISExpressExePath()
        {
            var dialog = new OpenFileDialog();
            // The start folder is chosen by the bitness of this process, not of the operating
            // system.
            if (System.Environment.Is64BitProcess)
                dialog.InitialDirectory = @"C:\Program Files\IIS Express";
            else
                dialog.InitialDirectory = @"C:\Program Files (x86)\IIS Express";
            dialog.Filter = "iisexpress.exe|iisexpress.exe";

            // Show open file dialog box
            bool? result = dialog.ShowDialog();

            // Process open file dialog box results
            if (result != null && result == true)
            {
                var filename = dialog.FileName;
                IISExpressExePath = filename;
            }
        }

        #endregion

        #region Versions
        public List<VersionViewModel> AvailableVersions { get
        {
            // An empty list triggers a new scan on every read, so a folder with no matching files
            // is scanned each time.
            if(_availableVersions.Count == 0) 
                LoadVersions();
            return _availableVersions;
        } }

        private void LoadVersions()
        {
            var versions = new List<VersionViewModel>();
            foreach (var file in System.IO.Directory.GetFiles(System.Environment.CurrentDirectory + @"\Modules\WebServices\Deploy\Binaries\", "CONTENT_*.zip"))
            {
                var fileName = System.IO.Path.GetFileName(file);
                // Takes the three characters after the first underscore, so "CONTENT_241.zip"
                // gives "241". With fewer characters there, part of the extension is included:
                // "CONTENT_7.zip" gives "7.z".
                var ver = fileName.Substring(fileName.IndexOf('_') + 1, 3);
                versions.Add(new VersionViewModel() { Text = ver });
            }
            _availableVersions = versions.OrderByDescending(a => a.Text).ToList();
            var storedVersion = WebService.Default.WebServiceVersion;
            var activeVersion = _availableVersions.FirstOrDefault(a => a.Text == storedVersion);
            // Falls back to the first entry, which is the highest by text, when the stored version
            // has no matching file.
            if (activeVersion != null)
                activeVersion.Active = true;
            else if (_availableVersions.Count > 0)
                _availableVersions.FirstOrDefault().Active = true;
        }

        public void SelectVersion(VersionViewModel vm)
        {
            // Only this entry's flag is set here. The choice stays in memory until ApplyChanges
            // saves it.
            vm.Active = true;
            WebService.Default.WebServiceVersion = vm.Text;
        }
        #endregion
    }

    public class VersionViewModel
    {
        public bool Active { get; set; }
        public string Text { get; set; }
    }
}
