/*
 * Base for anything deployed into a folder on disk and then configured, launched and stopped by
 * subclasses. Deploy replaces the PhysicalPath folder with the contents of SourceFile, extracted
 * when it is a zip and copied as a single file otherwise. It then adds each existing
 * AdditionalFiles entry the same way and posts a success or error message. IsDeployed,
 * IsConfigured and IsLaunched raise change notifications so views can follow each stage. PID is
 * set only by subclasses and is read by WebViewModel.Stop.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartStudio.Modules.WebServices.ViewModels
{
    public abstract class DeployableViewModel : ViewModelBase
    {
        #region Fields

        private string _name;
        private string _physicalPath;
        private string _sourceFile;
        private string[] _additionalFiles;

        private bool _isDeployed;
        private bool _isConfigured;
        private bool _isLaunched;
        private int _pid;

        #endregion

        #region Properties

        public string Name
        {
            get { return _name; }
            protected set { _name = value; }
        }

        public virtual string ConfigFile
        {
            // This is the default location; WebViewModel overrides it with AppSettings.config.
            get { return PhysicalPath + @"\xxx.config"; }
        }

        public string SourceFile
        {
            get { return _sourceFile; }
            protected set { _sourceFile = value; }
        }

        public string[] AdditionalFiles
        {
            get { return _additionalFiles; }
            protected set { _additionalFiles = value; }
        }

        public string PhysicalPath
        {
            get { return _physicalPath; }
            protected set { _physicalPath = value; }
        }

        public int PID
        {
            get
            {
                return _pid;
            }
            protected set
            {
                _pid = value;
            }
        }

        #endregion

        #region Status

        public bool IsDeployed
        {
            get { return _isDeployed; }
            set
            {
                _isDeployed = value;
                NotifyOfPropertyChange(() => IsDeployed);
            }
        }

        public bool IsConfigured
        {
            get { return _isConfigured; }
            set
            {
                _isConfigured = value;
                NotifyOfPropertyChange(() => IsConfigured);
            }
        }

        public bool IsLaunched
        {
            get { return _isLaunched; }
            set
            {
                _isLaunched = value;
                NotifyOfPropertyChange(() => IsLaunched);
            }
        }

        #endregion

        public abstract bool Configure();

        public abstract bool Launch();

        public abstract bool Stop();

        public virtual bool Deploy()
        {
            IsBusy = true;
            // Cleared at the start so the status does not show the old deployment while the folder
            // is being replaced.
            IsDeployed = false;

            // The main file's extension also decides the mode for AdditionalFiles, and the
            // comparison is case-sensitive. For example, "Svc.ZIP" gives ".ZIP", so it is copied,
            // not extracted.
            var IsZip = Path.GetExtension(SourceFile) == ".zip";

            try
            {
                //Delete Service Folder
                if (Directory.Exists(PhysicalPath))
                    Directory.Delete(PhysicalPath, true);

                if (IsZip)
                    ZipFile.ExtractToDirectory(SourceFile, PhysicalPath);
                else
                {
                    // The folder was just deleted, and File.Copy does not create directories.
                    Directory.CreateDirectory(PhysicalPath);
                    File.Copy(SourceFile, Path.Combine(PhysicalPath, Path.GetFileName(SourceFile)), true);
                }

                if (AdditionalFiles != null)
                {
                    foreach (string file in AdditionalFiles)
                        if (File.Exists(file))
                        {
                            if (IsZip)
                                ZipFile.ExtractToDirectory(file, PhysicalPath);
                            else
                                File.Copy(file, PhysicalPath + "\\" + Path.GetFileName(file), true);
                        }
                }

                SmartModelerUIService.PostSmartMessage(this
                    , string.Format("Successfully deployed {0}", Name)
                    , SmartModelerUIService.SmartMessageItemType.Information, PhysicalPath, 0, 0, () => Process.Start(PhysicalPath));
                // OnUIThread runs the assignment on the UI thread and waits for it, so the return
                // below sees the value just set.
                Execute.OnUIThread(() => IsDeployed = true);
            }
            catch (Exception ex)
            {
                SmartModelerUIService.PostSmartMessage(this
                    , ex.Message, SmartModelerUIService.SmartMessageItemType.Error, SourceFile);
                Execute.OnUIThread(() => IsDeployed = false);
            }
            finally
            {
                // Cleared in finally so a failed deployment does not leave the view busy.
                IsBusy = false;
            }

            return IsDeployed;
        }
    }
}
