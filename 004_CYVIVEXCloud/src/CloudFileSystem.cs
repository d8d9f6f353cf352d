/*
 * Maps the FileSystem operations onto an ICloudContainer that a subclass assigns through the
 * protected CloudContainer setter. Most members delegate straight to that container, so it must be
 * set before they are called. Document paths are built by GetFilePath from the document type, uid
 * and extension. Copy, delete and deploy turn exceptions into a false result.
 */
namespace CYVIVEX.Cloud
{
    using System;
    using System.IO;
    using CYVIVEX.Kernel;

    public abstract class CloudFileSystem : FileSystem, IFileSystem
    {
        /// <summary>
        /// Written only through the protected setter, so each subclass decides which container
        /// backs this file system.
        /// </summary>
        private ICloudContainer m_cloudContainer;

        public ICloudContainer CloudContainer
        {
            get
            {
                return this.m_cloudContainer;
            }
            protected set
            {
                this.m_cloudContainer = value;
            }
        }

        public FileSystemTypes Type
        {
            get
            {
                return FileSystemTypes.Cloud;
            }
        }

        public override bool DeployAssemblyOnServer(string sourceFilePath, string targetFileName)
        {
            try
            {
                // The target path is CustomizingPath joined with targetFileName, and any exception
                // from the upload gives false.
                return this.CloudContainer.Upload(this.CombinePath(this.CustomizingPath, targetFileName), sourceFilePath);
            }
            catch
            {
                return false;
            }
        }

        public override bool DeployedAssemblyExists(string filePath)
        {
            // Unlike DeployAssemblyOnServer, the path is passed to the container as given, without
            // CustomizingPath, and exceptions are not caught.
            return this.CloudContainer.FileExists(filePath);
        }

        public override bool DeleteFile(CYVIVEX.Kernel.DocumentTypes docType, Guid uid, string extension)
        {
            return this.DeleteFile(this.GetFilePath(docType, uid, extension));
        }

        public override bool DeleteFile(string path)
        {
            // A missing file returns false without calling the container, and an exception from
            // the delete also ends in false.
            if (this.FileExists(path))
            {
                try
                {
                    return this.CloudContainer.DeleteFile(path);
                }
                catch
                {
                }
            }
            return false;
        }

        public override bool CopyFile(string filePath, CYVIVEX.Kernel.DocumentTypes docType, Guid uid, string extension, bool overwriteExisting)
        {
            // The source may be a local file or a path already in the container, and in both cases
            // it goes to Upload unchanged.
            if (System.IO.File.Exists(filePath) || this.CloudContainer.FileExists(filePath))
            {
                bool targetExists = this.FileExists(docType, uid, extension);
                string path = this.GetFilePath(docType, uid, extension);
                if (targetExists)
                {
                    if (overwriteExisting)
                    {
                        // If the source is the target itself, the file is already in place, and
                        // deleting it first would destroy the source.
                        if (path.Equals(filePath))
                        {
                            return true;
                        }
                        // If the delete fails, targetExists stays true, the upload is skipped and false
                        // is returned.
                        targetExists = !this.DeleteFile(docType, uid, extension);
                    }
                    else
                    {
                        // An existing target with overwriteExisting false counts as success, and
                        // nothing is uploaded.
                        return true;
                    }
                }
                if (!targetExists)
                {
                    try
                    {
                        return this.CloudContainer.Upload(path, filePath);
                    }
                    catch
                    {
                    }
                }
            }
            return false;
        }

        public override bool FileExists(CYVIVEX.Kernel.DocumentTypes docType, Guid uid, string extension)
        {
            string filePath = this.GetFilePath(docType, uid, extension);
            // A null or empty path from GetFilePath counts as a missing file, so the container is
            // never asked about it.
            if (!string.IsNullOrEmpty(filePath))
            {
                return this.FileExists(filePath);
            }
            return false;
        }

        public override bool FileExists(string filePath)
        {
            return this.CloudContainer.FileExists(filePath);
        }

        public override Stream DownloadToStream(string filePath)
        {
            return this.CloudContainer.DownloadToStream(filePath);
        }

        public override Uri GetUri(string filePath)
        {
            return this.CloudContainer.GetUri(filePath);
        }

        public override bool UploadFromStream(string filePath, Stream stream)
        {
            return this.CloudContainer.UploadFromStream(filePath, stream);
        }

        public override bool Connected
        {
            get
            {
                return this.CloudContainer.Connected;
            }
        }

        /// <summary>
        /// Only passes its arguments to the base class, and CloudContainer stays unset until a
        /// subclass assigns it.
        /// </summary>
        public CloudFileSystem(string serverRoot, string databaseName) :
            base(serverRoot, databaseName) {
        }

        public enum CloudServiceType
        {
            None,
            Azure
        }
    }
}
