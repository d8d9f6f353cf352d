using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartStudio.Modules.OleDBModelImport.ViewModels;

namespace CYVIVEX.SmartModelling.DataExchange
{
    /// <summary>
    /// Builds the situation an Excel meta model workbook describes, read with the model import's
    /// default settings (the same reading the model import worksheet does).
    /// </summary>
    public class OleDBSmartModelImporter
    {
        public OleDBSmartModelImporter(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; private set; }

        public Situation BuildSmartModelSituation()
        {
            var import = new OleDBModelImportViewModel { FileName = FileName };
            import.Analyze();
            return import.ImportSituation;
        }
    }
}
