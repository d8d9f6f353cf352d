using System.ComponentModel.Composition;
using Caliburn.Micro;

namespace CYVIVEX.SmartStudio.Modules.DBConnection.ViewModels
{
    /// <summary>
    /// The import dialog of the current connection: a .bacpac to restore, and a file storage
    /// package to unpack into a folder or (cloud file system) into a blob container of an
    /// account with its key.
    /// </summary>
    [Export(typeof(DBImportWizardViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public class DBImportWizardViewModel : Screen
    {
        public IDBConnection CurrentConnection { get; set; }

        public bool ImportDataBase { get; set; }

        public string DataBaseImportFile { get; set; }

        public bool ImportFileSystem { get; set; }

        public string FileSystemImportFile { get; set; }

        public bool IsCloudFileSystem { get; set; }

        public string FileSystemImportFileDestination { get; set; }

        public string FileSystemImportContainerDestination { get; set; }

        public string FileSystemImportContainerAccount { get; set; }

        public string FileSystemImportContainerKey { get; set; }
    }
}
