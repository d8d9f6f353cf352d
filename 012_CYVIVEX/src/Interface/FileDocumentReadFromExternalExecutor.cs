/*
 * Reads documents from the local file system for the external read step, using the proxy's path
 * both to load the content and to gather file metadata.
 */
using CYVIVEX.Kernel;
using System.IO;

namespace CYVIVEX.Interface
{
    public class FileDocumentReadFromExternalExecutor : DocumentReadFromExternalExecutionBase
    {
        public FileDocumentReadFromExternalExecutor(CYVIVEXEnvironment environment) : base(environment)
        {
        }

        #region IDocumentReadFromExternalInterfaceExecutor members

        /// <summary>
        /// Copies the whole file into a memory stream so the file is closed before the caller uses
        /// the content; a missing file throws, and the base class logs that as a failed read.
        /// </summary>
        public override Stream GetFilestream(DocumentProxy proxy)
        {
            Stream fileStream = new MemoryStream();

            using (var sourceStream = File.OpenRead(proxy.GetPath()))
            {
                sourceStream.CopyTo(fileStream);
            }

            return fileStream;
        }

        /// <summary>
        /// ContentType receives the file extension including its dot, e.g. ".pdf"; a null proxy or
        /// a missing file returns false with default details.
        /// </summary>
        public override bool TryGetFileDetails(DocumentProxy proxy, out FileDetails details)
        {
            details = default(FileDetails);

            if (proxy != null)
            {
                var file = new FileInfo(proxy.GetPath());
                if (file.Exists)
                {
                    details = new FileDetails()
                    {
                        FileName = file.Name,
                        FullPath = file.FullName,
                        ContentType = file.Extension,
                        CreationTime = file.CreationTime
                    };

                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
