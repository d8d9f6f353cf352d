using System;
using System.Diagnostics;
using System.IO;
using CYVIVEX.Document;

namespace CYVIVEX.UIBase
{
    /// <summary>
    /// Opens documents of the content model in the program the system associates with their file
    /// type.
    /// </summary>
    public static class UIFunctions
    {
        /// <summary>
        /// Copies the document's content (through the environment's document manager, so external
        /// document providers are asked first) into a temporary file with the document's extension
        /// and opens it.
        /// </summary>
        public static void OpenFileDocument(DocumentClass document)
        {
            if (document == null)
                return;

            string extension = Path.GetExtension(document.FullPath);
            string tempPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + extension);

            using (Stream content = document.Environment.GetDocumentManager().GetDocumentStream(document))
            {
                if (content == null)
                    return;
                using (FileStream file = File.Create(tempPath))
                {
                    content.CopyTo(file);
                }
            }
            Process.Start(tempPath);
        }

        /// <summary>
        /// Opens the report instance from the client's file cache, where it is generated; nothing
        /// happens while it is not there.
        /// </summary>
        public static void OpenReportDocument(ReportDocument report)
        {
            if (report == null)
                return;

            string path = report.FullPath;
            if (File.Exists(path))
            {
                Process.Start(path);
            }
        }
    }
}
