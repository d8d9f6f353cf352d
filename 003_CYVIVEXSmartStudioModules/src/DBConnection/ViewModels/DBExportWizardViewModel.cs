using System.ComponentModel.Composition;
using Caliburn.Micro;

namespace CYVIVEX.SmartStudio.Modules.DBConnection.ViewModels
{
    /// <summary>
    /// The export dialog of the current connection: whether to export the database (to a
    /// .bacpac) and the file storage (to a package), and the target files.
    /// </summary>
    [Export(typeof(DBExportWizardViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public class DBExportWizardViewModel : Screen
    {
        public IDBConnection CurrentConnection { get; set; }

        public bool ExportDataBase { get; set; }

        public string DataBaseExportFile { get; set; }

        public bool ExportFileSystem { get; set; }

        public string FileSystemExportFile { get; set; }
    }
}
