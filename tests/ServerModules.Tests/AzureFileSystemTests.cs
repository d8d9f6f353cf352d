/*
 * Runs AzureFileSystem against a local blob emulator. Each test instance gets a temp folder for
 * source files and a file system over a fresh container. Dispose deletes the container, the temp
 * folder and the assembly target folder. The tests upload, read, copy and delete documents, and
 * deploy a customizing assembly repeatedly to check that the local copy is refreshed only when its
 * bytes change.
 */
using System;
using System.IO;
using System.Linq;
using CYVIVEX.Cloud;
using CYVIVEX.Kernel;
using Xunit;

namespace ServerModules.Tests
{
    /// <summary>
    /// Azurite stands in for Azure blob storage on 127.0.0.1:10000 (started by .ci/run); the file
    /// system reaches it through its connection-string constructor. Each test gets its own
    /// container and database name, removed afterwards.
    /// </summary>
    public class AzureFileSystemTests : IDisposable
    {
        /// <summary>
        /// Connection string for the emulator's blob endpoint on the loopback address.
        /// </summary>
        private const string Azurite = "DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;"
            + "AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;"
            + "BlobEndpoint=http://127.0.0.1:10000/devstoreaccount1;";

        private readonly string m_local = Path.Combine(Path.GetTempPath(), "cyvivex-cloud-" + Guid.NewGuid().ToString("N"));
        private readonly AzureFileSystem m_fs;

        public AzureFileSystemTests()
        {
            Directory.CreateDirectory(m_local);
            string id = Guid.NewGuid().ToString("N");
            // A random suffix on the database and container names keeps test runs apart.
            m_fs = new AzureFileSystem(@"cyvivex\files", "db" + id, Azurite, "test" + id);
            Assert.True(m_fs.Connected);
        }

        public void Dispose()
        {
            // Deleting the container removes every blob the test wrote.
            m_fs.CloudContainer.Delete();
            Directory.Delete(m_local, true);
            // The assembly target folder may not exist, so it is checked before deletion.
            if (Directory.Exists(m_fs.AssemblyTargetPath)) Directory.Delete(m_fs.AssemblyTargetPath, true);
        }

        private string LocalFile(string name, byte[] content)
        {
            string path = Path.Combine(m_local, name);
            File.WriteAllBytes(path, content);
            return path;
        }

        [Fact]
        public void FileIsUploadedFoundDownloadedCopiedAndDeleted()
        {
            // 5000 bytes counting 0 to 255 and wrapping (index 256 gives 0), so a truncated or
            // reordered download fails the compare.
            byte[] content = Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray();
            Guid document = Guid.NewGuid();
            Guid template = Guid.NewGuid();

            Assert.True(m_fs.CopyFile(LocalFile("report.pdf", content), DocumentTypes.Document, document, ".pdf", false));
            string blob = m_fs.GetFilePath(DocumentTypes.Document, document, ".pdf");
            // The blob path uses forward slashes, turning the backslash of the base path into a
            // separator, then the document type's folder, then the UID with its extension.
            Assert.Equal("cyvivex/files/doc/" + document + ".pdf", blob);
            Assert.True(m_fs.FileExists(DocumentTypes.Document, document, ".pdf"));
            Assert.Equal(content, m_fs.ReadAllBytes(blob));

            // A source that is no local file is copied blob to blob.
            Assert.True(m_fs.CopyFile(blob, DocumentTypes.Template, template, ".pdf", false));
            Assert.Equal(content, m_fs.ReadAllBytes(m_fs.GetFilePath(DocumentTypes.Template, template, ".pdf")));

            Assert.True(m_fs.DeleteFile(DocumentTypes.Document, document, ".pdf"));
            Assert.False(m_fs.FileExists(blob));
            // Deleting a blob that is already gone reports false.
            Assert.False(m_fs.DeleteFile(blob));
            Assert.True(m_fs.FileExists(DocumentTypes.Template, template, ".pdf"));
        }

        [Fact]
        public void CustomizingDeployedTwiceIsCopiedLocallyOnlyWhenChanged()
        {
            string name = m_fs.AssemblyShortName;
            string dll = LocalFile(name, new byte[] { 1, 2, 3, 4 });
            // Where CopyAssembliesToLocalCopyFolder is expected to leave the assembly.
            string local = Path.Combine(m_fs.LocalBinaryCopyPath, name);
            // The kernel creates local folders only for Windows paths (drive or UNC).
            Directory.CreateDirectory(m_fs.LocalBinaryCopyPath);

            Assert.True(m_fs.DeployAssemblyOnServer(dll, name));
            Assert.True(m_fs.DeployedAssemblyExists(m_fs.CombinePath(m_fs.CustomizingPath, name)));
            Assert.True(m_fs.CopyAssembliesToLocalCopyFolder(m_fs.CustomizingPath, name, fromServer: true));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, File.ReadAllBytes(local));

            // Same bytes again: the MD5 compare finds no change and the local copy is not written.
            DateTime stamp = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Setting an old write time lets the test tell whether the next copy rewrote the file.
            File.SetLastWriteTimeUtc(local, stamp);
            Assert.True(m_fs.DeployAssemblyOnServer(dll, name));
            Assert.True(m_fs.CopyAssembliesToLocalCopyFolder(m_fs.CustomizingPath, name, fromServer: true));
            Assert.Equal(stamp, File.GetLastWriteTimeUtc(local));

            // Changed bytes: the local copy is replaced.
            Assert.True(m_fs.DeployAssemblyOnServer(LocalFile(name, new byte[] { 9, 9 }), name));
            Assert.True(m_fs.CopyAssembliesToLocalCopyFolder(m_fs.CustomizingPath, name, fromServer: true));
            Assert.Equal(new byte[] { 9, 9 }, File.ReadAllBytes(local));
        }
    }
}
