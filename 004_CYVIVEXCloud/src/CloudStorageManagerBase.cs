/*
 * Abstract base for a cloud storage manager whose operations each take the container descriptor
 * they act on. The container is therefore chosen per call rather than held by the manager.
 * Subclasses supply connecting, listing, transfer, existence checks, deletion and URIs, while this
 * class keeps only the credentials.
 */
using System;
using System.IO;

namespace CYVIVEX.Cloud
{

    public abstract class CloudStorageManagerBase : ICloudStorageManager
    {
        ICloudCredentials m_credentials;

        public abstract bool Connect();

        public abstract bool Delete(ICloudContainerDescriptor container);

        public abstract ICloudBlobDescriptor[] GetFileList(ICloudContainerDescriptor container, String directoryPath = "");

        public abstract bool Download(ICloudContainerDescriptor container, string sourceFileName, string localFilePath, bool overwrite);

        /// <summary>
        /// Unlike the container's Upload, the first path here names the target location inside the
        /// container, and the second is the local file.
        /// </summary>
        public abstract bool Upload(ICloudContainerDescriptor container, string targetFilePath, string localFilePath);

        public abstract bool DirectoryExists(ICloudContainerDescriptor container, String dirPath);

        public abstract bool FileExists(ICloudContainerDescriptor container, String dirPath);

        public abstract bool DeleteFile(ICloudContainerDescriptor container, string dirPath);

        #region IVirtualFilesystem Implementation

        public abstract System.IO.Stream DownloadToStream(ICloudContainerDescriptor container, string virtualPath);

        public abstract Boolean UploadFromStream(ICloudContainerDescriptor container, string virtualPath, System.IO.Stream stream);

        public abstract Uri GetUri(ICloudContainerDescriptor container, String filePath);

        #endregion

        #region Public Attribute Properties

        /// <summary>
        /// Credentials are not passed to the constructor, so they stay null until assigned through
        /// this property.
        /// </summary>
        public ICloudCredentials Credentials
        {
            get
            {
                return m_credentials;
            }
            set
            {
                m_credentials = value;
            }

        }

        #endregion

        public CloudStorageManagerBase()
        {
        }
    }



}
