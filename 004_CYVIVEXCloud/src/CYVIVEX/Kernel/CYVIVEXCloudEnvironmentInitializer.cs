using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Kernel
{
    public class CYVIVEXCloudEnvironmentInitializer : CYVIVEXEnvironmentInitializer
    {
        public CYVIVEXCloudEnvironmentInitializer(CYVIVEXEnvironment enviroment)
            : base(enviroment)
        {
        }

        public override bool InitFileStorage()
        {
            string systemFsTypeStr;

            // Without a CYVIVEX_FS_TYPE setting the File type is assumed, so only an explicit Cloud
            // value switches storage to Azure.
            if (!Environment.TryGetSystemSetting(SystemSettings.CYVIVEX_FS_TYPE, out systemFsTypeStr))
            {
                systemFsTypeStr = FileSystemTypes.File.ToString();
            }
            if (systemFsTypeStr == FileSystemTypes.Cloud.ToString())
            {
                string accName;
                string accountKey;
                string blobEndpoint;
                String containerNameWithPath;


                string [] containerNameElems;

                string containerName = string.Empty;
                string containerPath = string.Empty;
                string fileStoragePath = string.Empty;

                Boolean succeeded = true;

                // Each setting is read even after an earlier one fails. That way succeeded reports
                // any missing value, while the factory below is still created. The storage path and
                // an own blob endpoint (an emulator or own storage service) may be missing.
                succeeded &= Environment.TryGetSystemSetting(SystemSettings.CYVIVEX_AZURE_ACCOUNT_NAME, out accName);
                succeeded &= Environment.TryGetSystemSetting(SystemSettings.CYVIVEX_AZURE_ACCOUNT_KEY, out accountKey);
                succeeded &= Environment.TryGetSystemSetting(SystemSettings.CYVIVEX_AZURE_CONTAINER_NAME, out containerNameWithPath);
                Environment.TryGetSystemSetting(SystemSettings.CYVIVEX_FILE_STORAGE_PATH, out fileStoragePath);
                Environment.TryGetSystemSetting(SystemSettings.CYVIVEX_AZURE_BLOB_ENDPOINT, out blobEndpoint);
                try
                {
                    // The container setting is split on '/': the first segment is the container
                    // name and the remainder is the path. Example: "data/projects/a" gives "data"
                    // and "projects/a".
                    containerNameElems = containerNameWithPath.Split('/');

                    containerName = containerNameElems[0];

                    containerPath = containerNameWithPath != containerName ? containerNameWithPath.Substring(containerName.Length+1) : "";

                    // A storage path that starts with \\ is not appended. Any other path loses its
                    // leading slashes and is joined with '/'. Example: path "projects/a" with
                    // storage path "\files" gives "projects/a/files".
                    containerPath += !fileStoragePath.StartsWith(@"\\")? (String.IsNullOrWhiteSpace(containerPath) ? "" : "/") + fileStoragePath.TrimStart(new char [] { '\\', '/' }) : "";
                }
                catch
                {
                    
                }


                Environment.InitFileSystem(
                    new CYVIVEX.Cloud.AzureFileSystemFactory(Environment,
                    BuildConnectString(accName, accountKey, blobEndpoint, containerName, containerPath)));

                // Returns false if any setting was missing or the storage is not connected, even
                // though the file system has already been initialised.
                return succeeded && Environment.FileSystem is CYVIVEX.Cloud.CloudFileSystem cloud && cloud.Connected;
            }
            else
            {
                return base.InitFileStorage();
            }
        }

        private static String BuildConnectString(String accountName, String accountKey, String blobEndpoint, String containerName, String containerPath)
        {
            // Container name and path become the last two semicolon-separated fields; the protocol
            // is https unless an own blob endpoint names its own.
            return String.Format("azure://DefaultEndpointsProtocol=https;AccountName={0};AccountKey={1}{2};{3};{4}",
                accountName, accountKey, String.IsNullOrWhiteSpace(blobEndpoint) ? "" : ";BlobEndpoint=" + blobEndpoint, containerName, containerPath);
        }
    }
}
