/*
 * Binds one named blob container to an AzureStorageManager, so callers can work on files by path
 * without passing the container each time. Each constructor builds the manager from a different
 * form of credentials and wraps the container name in a descriptor. Every operation then hands
 * that descriptor and its own arguments to the manager and returns the manager's result. The
 * manager creates its blob client in its own Connect, and the other calls rely on that client, so
 * Connect has to succeed first.
 */
using System;
using System.IO;

using CYVIVEX.Kernel;


namespace CYVIVEX.Cloud
{
    public class AzureContainer : CloudContainerBase, ICloudContainer
    {
        private AzureContainerDescriptor m_containerDesc = null;

        /// <summary>
        /// Azure File System Proxy Constructor.
        /// </summary>
        public AzureContainer(AzureCredentials credentials, string containerName)
        {
            Manager = new AzureStorageManager(credentials);
            m_containerDesc = new AzureContainerDescriptor(containerName);
        }

        /// <summary>
        /// Takes a full storage connection string instead of an account and key; the string is
        /// parsed only when Connect runs.
        /// </summary>
        public AzureContainer(string credentials, string containerName)
        {
            Manager = new AzureStorageManager(credentials);
            m_containerDesc = new AzureContainerDescriptor(containerName);
        }
    
        public AzureContainer(string account, string key, string containerName, ProtocolType protocol = ProtocolType.Https)
        {
            Manager = new AzureStorageManager(new AzureCredentials(account, key, protocol));
            m_containerDesc = new AzureContainerDescriptor(containerName);
        }

        #region ICloudContainer Specific

        public override bool Connect()
        {
            // The manager's result is stored in Connected as well as returned, so a failed
            // reconnect also clears the flag.
            return Connected = Manager.Connect();
        }

        public override bool Delete()
        {
            return Manager.Delete(m_containerDesc);
        }

        public override ICloudBlobDescriptor[] GetFileList(string directoryPath = null)
        {
            return Manager.GetFileList(m_containerDesc, directoryPath);
        }

        public override bool Download(string sourceFilePath, string localFilePath, bool overwrite = true)
        {
            return Manager.Download(m_containerDesc, sourceFilePath, localFilePath, overwrite);
        }

        public override bool Upload(string targetFilePath, string localFilePath)
        {
            return Manager.Upload(m_containerDesc, targetFilePath, localFilePath);
        }

        public override bool DirectoryExists(string dirPath)
        {
            return Manager.DirectoryExists(m_containerDesc, dirPath);
        }

        public override bool FileExists(string filePath)
        {
            return Manager.FileExists(m_containerDesc, filePath);
        }

        public override Uri GetUri(string filePath)
        {
            return Manager.GetUri(m_containerDesc, filePath);
        }
        public override bool DeleteFile(string filePath)
        {
            return Manager.DeleteFile(m_containerDesc, filePath);
        }

        public override Stream DownloadToStream(string filePath)
        {
            return Manager.DownloadToStream(m_containerDesc, filePath);
        }

        public override bool UploadFromStream(string filePath, Stream stream)
        {
            // Any existing blob is removed first. The stream is then rewound so its whole content
            // is sent, even when the caller left the position at the end after writing. A null
            // stream is passed on unchanged.
            if (FileExists(filePath)) DeleteFile(filePath);
            if (stream != null) stream.Seek(0, SeekOrigin.Begin);
            return Manager.UploadFromStream(m_containerDesc, filePath, stream);
        }

        #endregion
    }
}
