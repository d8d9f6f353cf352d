/*
 * Writes exported document streams to the file system at the path held in the proxy's Key.
 */
using CYVIVEX.Kernel;
using System.IO;

namespace CYVIVEX.Interface
{
    public class FileDocumentWriteToExternalExecutor : DocumentWriteToExternalExecutionBase
    {
        public FileDocumentWriteToExternalExecutor(CYVIVEXEnvironment environment) : base(environment)
        {
        }

        #region IDocumentReadFromExternalInterfaceExecutor members

        /// <summary>
        /// Deletes any existing file at Key first, so the stream is always written to a path where
        /// no file exists.
        /// </summary>
        public override void ExportStream(Stream stream, DocumentProxy proxy)
        {
            if (!string.IsNullOrEmpty(proxy.Key))
            {
                var file = new FileInfo(proxy.Key);
                if (file.Exists)
                {
                    file.Delete();
                }
            }

            DocumentProxy.CopyStream(stream, proxy.Key);
        }

        #endregion
    }
}
