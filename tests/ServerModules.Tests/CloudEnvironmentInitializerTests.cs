/*
 * Builds an environment on a mocked data factory with cloud file-storage settings aimed at the
 * local blob emulator. It checks that CYVIVEXCloudEnvironmentInitializer installs an
 * AzureFileSystem that stores and reads a document. A second test checks that a key the storage
 * does not accept makes initialisation report false.
 */
using System;
using System.IO;
using CYVIVEX.Cloud;
using CYVIVEX.Data;
using CYVIVEX.Kernel;
using Moq;
using Xunit;

namespace ServerModules.Tests
{
    /// <summary>
    /// The file storage the service's and the studio's start hand the environment: the cloud initializer
    /// reads the environment's settings (as the data layer loads them from the database) and reaches
    /// Azurite on 127.0.0.1:10000 through its own blob endpoint setting.
    /// </summary>
    public class CloudEnvironmentInitializerTests
    {
        /// <summary>
        /// Account key handed to the initializer through the CloudStorageKey setting.
        /// </summary>
        private const string Key = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";
        /// <summary>
        /// A fresh container name per instance keeps tests apart; the working test deletes the
        /// container at its end.
        /// </summary>
        private readonly string m_container = "env" + Guid.NewGuid().ToString("N");

        private CYVIVEXEnvironment Environment(string key)
        {
            var factory = new Mock<IUBIKDataFactory>() { DefaultValue = DefaultValue.Mock };
            // Only the database name is configured; the rest of the factory answers with mocks.
            factory.Setup(f => f.DataProvider.DatabaseName).Returns("CYVIVEX");
            var environment = new CYVIVEXEnvironment(factory.Object, 0);
            environment.AddSystemSetting(SystemSettings.FilePath, @"C:\tmp");
            environment.AddSystemSetting(SystemSettings.FileStorageMode, FileSystemTypes.Cloud.ToString());
            environment.AddSystemSetting(SystemSettings.CloudStorageAccount, "devstoreaccount1");
            environment.AddSystemSetting(SystemSettings.CloudStorageKey, key);
            // The setting holds the container name and, after the slash, a path inside it; that
            // path appears at the start of the blob paths below.
            environment.AddSystemSetting(SystemSettings.CloudStorageContainer, m_container + "/projects");
            environment.AddSystemSetting(SystemSettings.CYVIVEX_AZURE_BLOB_ENDPOINT, "http://127.0.0.1:10000/devstoreaccount1");
            environment.AddSystemSetting(SystemSettings.CYVIVEX_FILE_STORAGE_PATH, "files");
            return environment;
        }

        [Fact]
        public void CloudModeStoresDocumentsInAzureBlobStorage()
        {
            CYVIVEXEnvironment environment = Environment(Key);
            Assert.True(new CYVIVEXCloudEnvironmentInitializer(environment).InitFileStorage());
            AzureFileSystem fs = Assert.IsType<AzureFileSystem>(environment.FileSystem);
            try
            {
                string local = Path.GetTempFileName();
                File.WriteAllBytes(local, new byte[] { 1, 2, 3 });
                Guid document = Guid.NewGuid();
                Assert.True(fs.CopyFile(local, DocumentTypes.Document, document, ".pdf", false));
                File.Delete(local);
                // The blob lies under the container's path and the storage path, not the local file path.
                string blob = fs.GetFilePath(DocumentTypes.Document, document, ".pdf");
                Assert.Equal("projects/files/doc/" + document + ".pdf", blob);
                Assert.Equal(new byte[] { 1, 2, 3 }, fs.ReadAllBytes(blob));
            }
            finally
            {
                // Deleting the container cleans up the blob whether or not the asserts passed.
                fs.CloudContainer.Delete();
            }
        }

        [Fact]
        public void StorageThatRefusesTheAccountIsNoSuccess()
        {
            // InitFileStorage reports the refused connection as false rather than throwing.
            CYVIVEXEnvironment environment = Environment(Convert.ToBase64String(new byte[64]));
            Assert.False(new CYVIVEXCloudEnvironmentInitializer(environment).InitFileStorage());
        }
    }
}
