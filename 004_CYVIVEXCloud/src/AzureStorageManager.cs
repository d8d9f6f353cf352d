/*
 * Performs container and blob operations against Azure storage through the WindowsAzure.Storage
 * client. Credentials come either as an account, key and protocol, or as a connection string.
 * Connect turns whichever was given into a storage account and blob client and probes the service;
 * every other method uses that client. Most operations resolve the container through
 * GetBlobContainer, which lower-cases the name and creates the container when it is missing, while
 * Download and GetFileList only look the container up. Several methods catch storage exceptions
 * and return false, but others guard only the container lookup, so errors in their blob calls
 * propagate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using ProtocolType=CYVIVEX.Cloud.ProtocolType;

namespace CYVIVEX.Cloud
{
    /// <summary>
    ///  This class manages all interaction with Azure blob storage
    /// </summary>
    public class AzureStorageManager : CloudStorageManagerBase, ICloudStorageManager
    {
        /// <summary>
        /// Non-null only when the connection-string constructor was used. Connect tests it to
        /// choose between parsing the string and building credentials.
        /// </summary>
        private string m_connectionString = null;
        /// <summary>
        /// Both of these are reset to null at the start of Connect. After a failed attempt they
        /// hold only what was built before the failure.
        /// </summary>
        private CloudStorageAccount m_storageAccount = null;
        private CloudBlobClient m_blobClient = null;

        public AzureStorageManager(AzureCredentials credentials)
        {
            m_connectionString = null;
            Credentials = credentials;
        }

        /// <summary>
        /// Only the string is kept and Credentials is left unset, so Connect must take the parse
        /// branch.
        /// </summary>
        public AzureStorageManager(string credentials)
        {
            m_connectionString = credentials;
        }

        public AzureStorageManager(string account, string key, ProtocolType protocol = ProtocolType.Https)
        {
            m_connectionString = null;
            Credentials = new AzureCredentials(account, key, protocol);
        }

        public virtual CloudStorageAccount StorageAccount
        {
            get { return m_storageAccount; }
            internal set { m_storageAccount = value; }
        }

        public virtual CloudBlobClient BlobClient
        {
            get { return m_blobClient; }
            internal set { m_blobClient = value; }
        }

        /// <summary>
        /// Connect
        /// </summary>
        public override bool Connect()
        {
            // This stays null on the connection-string branch; the final check uses it to confirm
            // which branch supplied the account.
            StorageCredentials azureCredentials = null;
            StorageAccount = null;
            BlobClient = null;

            try
            {
                if (m_connectionString == null)
                {
                    // The second argument picks https endpoints when the protocol is Https and
                    // http endpoints otherwise.
                    azureCredentials = new StorageCredentials(Credentials.Account, Credentials.Key);
                    StorageAccount = new CloudStorageAccount(azureCredentials, Credentials.Protocol == ProtocolType.Https);
                }
                else
                    StorageAccount = CloudStorageAccount.Parse(m_connectionString);

                // The probe that follows only has to finish without throwing. Whether the root
                // container exists is ignored, while any exception makes Connect return false.
                BlobClient = StorageAccount.CreateCloudBlobClient();

                // test connection
                BlobClient.GetRootContainerReference().Exists();
            }
            catch (Exception) { return false; }
            return (azureCredentials != null || m_connectionString != null) && StorageAccount != null && BlobClient != null;
        }

        /// <summary>
        /// Delete
        /// </summary>
        public override bool Delete(ICloudContainerDescriptor container)
        {
            // GetBlobContainer creates a missing container, so this returns true whenever the
            // lookup succeeds, and the container it deletes may have just been created. Exceptions
            // from Delete are not caught.
            CloudBlobContainer cloudBlobContainer = GetBlobContainer(container.Name);
            if (cloudBlobContainer != null)
            {
                cloudBlobContainer.Delete();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get the list of all blobs.
        /// </summary>
        public override ICloudBlobDescriptor[] GetFileList(ICloudContainerDescriptor container, string directoryPath = null)
        {
            List<ICloudBlobDescriptor> blobList = new List<ICloudBlobDescriptor>();

            // The listing is hierarchical rather than flat, so only the immediate level is
            // returned. A missing container gives an empty array.
            IEnumerable<IListBlobItem> items = GetContainerItems(container, directoryPath);
            if (items != null)
            {
                foreach (var item in items)
                {
                    // Only block blobs are kept; virtual directory entries and other blob kinds in
                    // the listing are dropped.
                    if (item is CloudBlockBlob)
                        blobList.Add(new AzureBlobDescriptor(((CloudBlockBlob)item).Name));
                }
            }
            return blobList.ToArray();
        }

        public override bool Download(ICloudContainerDescriptor container, string sourceFilePath, string localFilePath, bool overwrite = true)
        {
            // Blank paths return false. An existing local file blocks the download only when
            // overwrite is false.
            if (!string.IsNullOrWhiteSpace(sourceFilePath) && !string.IsNullOrWhiteSpace(localFilePath))
            {
                try
                {
                    if (File.Exists(localFilePath))
                    {
                        if (!overwrite)
                            return false;
                    }

                    // The container name is lower-cased as in GetBlobContainer, but the container
                    // is not created if missing.
                    CloudBlobContainer cloudBlobContainer = BlobClient.GetContainerReference(container.Name.ToLower());
                    if (cloudBlobContainer != null && cloudBlobContainer.Exists())
                    {
                        CloudBlockBlob blob = cloudBlobContainer.GetBlockBlobReference(sourceFilePath);
                        // The blob is read fully into memory first, so a failed download leaves
                        // any existing local file untouched.
                        using (MemoryStream stream = new MemoryStream())
                        {
                            blob.DownloadToStream(stream);
                            File.WriteAllBytes(localFilePath, stream.ToArray());
                        }
                        return true;
                    }
                }catch { }
            }
            return false;
        }

        public override bool Upload(ICloudContainerDescriptor container, string targetFilePath, string localFilePath)
        {
            // Blank paths return false, and any exception, including a missing source, is
            // swallowed and returns false.
            if (!string.IsNullOrWhiteSpace(targetFilePath) && !string.IsNullOrWhiteSpace(localFilePath))
            {
                try
                {
                    CloudBlobContainer cloudBlobContainer = GetBlobContainer(container.Name);
                    if (cloudBlobContainer != null)
                    {
                        CloudBlockBlob blob = cloudBlobContainer.GetBlockBlobReference(targetFilePath);
                        // When localFilePath names no local file, it is treated as a blob name in
                        // the same container, and that blob is copied into the target through
                        // memory.
                        if (File.Exists(localFilePath))
                        {
                            using (FileStream stream = File.OpenRead(localFilePath))
                            {
                                // A .dll target gets no content type; any other target gets
                                // MIMEHelper's type for its name. The type is set before the
                                // upload so it is sent with the content.
                                blob.Properties.ContentType = targetFilePath.ToLower().EndsWith(".dll") ? null : MIMEHelper.GetMIMEType(targetFilePath);
                                blob.UploadFromStream(stream);
                            }
                        }
                        else
                        {
                            CloudBlockBlob fromBlob = cloudBlobContainer.GetBlockBlobReference(localFilePath);
                            MemoryStream stream = new MemoryStream();
                            blob.Properties.ContentType = targetFilePath.ToLower().EndsWith(".dll") ? null : MIMEHelper.GetMIMEType(targetFilePath);
                            fromBlob.DownloadToStream(stream);
                            // The stream is rewound after the download so the upload sends the
                            // whole source blob instead of nothing.
                            stream.Seek(0, SeekOrigin.Begin);
                            blob.UploadFromStream(stream);
                        }
                        return true;
                    }
                }
                catch { }
            }
            return false;
        }

        public override bool DirectoryExists(ICloudContainerDescriptor container, string dirPath)
        {
            // A null path returns false. An empty path is a prefix of every name, so it matches
            // any blob.
            if (dirPath != null)
            {
                CloudBlobContainer cloudBlobContainer =  GetBlobContainer(container.Name);
                if (cloudBlobContainer != null)
                {
                    // The flat listing matches by name prefix. A directory counts as existing when
                    // any blob name starts with dirPath, so "bin" also matches "bin2/a.dll".
                    var blobs = cloudBlobContainer.ListBlobs(dirPath, true);
                    return blobs.Count() > 0;
                }
            }
            return false;
        }

        public override bool FileExists(ICloudContainerDescriptor container, string filePath)
        {
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                try
                {
                    CloudBlobContainer cloudBlobContainer = GetBlobContainer(container.Name);
                    if (cloudBlobContainer != null)
                    {
                        // Making the reference does not contact the service; Exists makes the
                        // actual request.
                        CloudBlockBlob blob = cloudBlobContainer.GetBlockBlobReference(filePath);
                        return blob.Exists();
                    }
                }
                catch { }
            }
            return false;
        }

        public override bool DeleteFile(ICloudContainerDescriptor container, string filePath)
        {
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                try
                {
                    CloudBlobContainer cloudBlobContainer = GetBlobContainer(container.Name);
                    if (cloudBlobContainer != null)
                    {
                        // The blob is deleted only if present, and then the check runs again. A
                        // path that was already absent therefore returns true.
                        if (FileExists(container, filePath))
                        {
                            CloudBlockBlob blob = cloudBlobContainer.GetBlockBlobReference(filePath);
                            blob.Delete();
                        }
                        return !FileExists(container, filePath);
                    }
                }
                catch { }
            }
            return false;
        }

        public override Stream DownloadToStream(ICloudContainerDescriptor container, string filePath)
        {
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                // The returned stream is left at its end after the download, so callers must
                // rewind it before reading. Null comes back only for a blank path or a failed
                // container lookup. A missing blob throws from DownloadToStream.
                Stream stream = new MemoryStream();

                CloudBlobContainer cloudBlobContainer = GetBlobContainer(container.Name);
                if (cloudBlobContainer != null)
                {
                    CloudBlockBlob blob = cloudBlobContainer.GetBlockBlobReference(filePath);
                    blob.DownloadToStream(stream);
                    return stream;
                }
            }
            return null;
        }

        public override bool UploadFromStream(ICloudContainerDescriptor container, string filePath, Stream stream)
        {
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                CloudBlobContainer cloudBlobContainer = GetBlobContainer(container.Name);
                if (cloudBlobContainer != null)
                {
                    CloudBlockBlob blob = cloudBlobContainer.GetBlockBlobReference(filePath);
                    // The content type comes from the file name for every file here, including
                    // .dll, unlike in Upload.
                    blob.Properties.ContentType = MIMEHelper.GetMIMEType(filePath); 
                    if (blob != null)
                    {
                        // The upload starts at the stream's current position;
                        // AzureContainer.UploadFromStream rewinds first so the whole stream is
                        // sent.
                        blob.UploadFromStream(stream);
                        return true;
                    }
                }
            }
            return false;
        }

        public override Uri GetUri(ICloudContainerDescriptor container, string filePath)
        {
            CloudBlobContainer cloudBlobContainer = GetBlobContainer(container.Name);
            if (cloudBlobContainer != null)
            {
                // A blank path yields the container's own URI. Otherwise the blob's URI is built
                // locally, whether or not the blob exists.
                if ( string.IsNullOrWhiteSpace(filePath)) return cloudBlobContainer.Uri;
                CloudBlockBlob blob = cloudBlobContainer.GetBlockBlobReference(filePath);
                if (blob != null)
                {
                    return blob.Uri;
                }
            }
            return null;
        }

        #region Private helpers

        private IEnumerable<IListBlobItem> GetContainerItems(ICloudContainerDescriptor container, string directoryPath = null)
        {
            // Here the container is only referenced and never created. When it does not exist,
            // GetFileList receives null and returns an empty array.
            CloudBlobContainer cloudBlobContainer = BlobClient.GetContainerReference(container.Name.ToLower());
            // A null or empty directoryPath lists the container root.
            CloudBlobDirectory parentBlobDirectory = string.IsNullOrEmpty(directoryPath) ? null : cloudBlobContainer.GetDirectoryReference(directoryPath);
            return cloudBlobContainer != null && cloudBlobContainer.Exists()
                ? (parentBlobDirectory == null ? cloudBlobContainer.ListBlobs() : parentBlobDirectory.ListBlobs()): null;
        }

        private CloudBlobContainer GetBlobContainer(string name)
        {
            try
            {
                // Azure container names must be lower case, so the name is lower-cased here. Any
                // error, including a BlobClient that is still null before Connect, returns null.
                CloudBlobContainer cloudBlobContainer = BlobClient.GetContainerReference(name.ToLower());
                cloudBlobContainer.CreateIfNotExists();
                return (cloudBlobContainer.Exists()) ? cloudBlobContainer : null;
            }
            catch { }
            return null;
        }

        #endregion
    }
}
