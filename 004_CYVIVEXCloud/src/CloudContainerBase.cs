/*
 * Abstract base for a cloud container. Subclasses supply connecting, deleting, listing, file and
 * stream transfer, existence checks and URIs. This class itself holds only the shared connection
 * flag and the storage manager reference.
 */
using System;
using System.IO;

namespace CYVIVEX.Cloud
{
    public abstract class CloudContainerBase : ICloudContainer
    {
        ICloudStorageManager m_manager;
        bool m_connected;

        public abstract bool Connect();

        public abstract bool Delete();

        public abstract ICloudBlobDescriptor[] GetFileList(String directoryPath="");

        public abstract bool Download(string sourceFileName, string localFilePath, bool overwrite);

        public abstract bool Upload(string sourceFileName, string localFilePath);
        #region IVirtualFilesystem Implementation

        public abstract bool DeleteFile(string dirPath);

        public abstract bool DirectoryExists(String dirPath);

        public abstract bool FileExists(string dirPath);

        public abstract Uri GetUri(String dirPath);

        #endregion

        public abstract Stream DownloadToStream(String virtualPath);

        public abstract Boolean UploadFromStream(String virtualPath, Stream stream);

        #region Public Attribute Properties

        public virtual bool Connected
        {
            get
            {
                return m_connected;
            }
            // The setter is protected, so outside callers can read the connection state but only
            // this class or a subclass can change it.
            protected set { m_connected = value; }
        }

        public virtual ICloudStorageManager Manager
        {
            get
            {
                return m_manager;
            }
            // Any caller may replace the manager at any time, and no check is made, so null is
            // accepted here.
            set {
                m_manager = value;
            }
        }

        #endregion

        /// <summary>
        /// Protected, so only subclasses construct it; each new container starts with no manager
        /// and reports itself as not connected.
        /// </summary>
        protected CloudContainerBase()
        {
            m_manager = null;
            m_connected = false;
        }

    }

}
