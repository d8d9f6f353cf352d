/*
 * Adapts the shared cloud file system to Azure blob storage, where blob paths must use forward
 * slashes. Each constructor records the server root and database name, creates an AzureContainer
 * for the given container and connects it at once. Members that produce paths replace backslashes
 * with slashes. When the source is the server, the assembly copy overrides pull files from the
 * container into local folders and compare MD5 hashes to skip files that have not changed. Streams
 * are rewound before they are returned, so callers read them from the start.
 */
using System;
using System.Linq;
using System.IO;

using CYVIVEX.Kernel;

namespace CYVIVEX.Cloud
{
    // Proxy to Azure local RunTime 
    public class AzureFileSystem : CloudFileSystem, IFileSystem
    {
        #region Constructors

        // Cannot use local path for UserData as they can be initialized only from Server Context. I mean the local App Context.
        public AzureFileSystem(string serverRoot
            , string databaseName
            , string account
            , string key
            , string containerName
            , string protocol = "https"
            )
            : base(serverRoot, databaseName)
        {
            // A blank root becomes an empty string, so ServerRootPath can call Replace on it
            // without a null check.
            m_serverRoot = !string.IsNullOrWhiteSpace(serverRoot) ? serverRoot : "";
            m_localUserDataPath = null;
            m_databaseName = databaseName;

            // initialize cloud pointer
            ProtocolType protocolType = ProtocolType.Https;
            // Only "http", in any letter case, selects Http; any other value keeps Https.
            if (protocol.ToLower() == "http") protocolType = ProtocolType.Http;
            CloudContainer = new AzureContainer(account, key, containerName, protocolType);
            // The Connect result is not checked, so construction succeeds even when the account
            // cannot be reached.
            CloudContainer.Connect();
        }

        // Cannot use local path for UserData as they can be initialized only from Server Context. I mean the local App Context.
        public AzureFileSystem(string serverRoot
            , string databaseName
            , string credentials
            , string containerName
            )
            : base(serverRoot, databaseName)
        {
            m_serverRoot = !string.IsNullOrWhiteSpace(serverRoot) ? serverRoot : "";
            m_localUserDataPath = null;
            m_databaseName = databaseName;

            // initialize cloud pointer
            CloudContainer = new AzureContainer(credentials, containerName);
            CloudContainer.Connect();
        }

        #endregion

        #region Override storage system root paths

        public override string GetDocumentPath(DocumentTypes docType)
        {
            // The five listed web content types keep the base path unchanged. Every other type has
            // its backslashes turned into slashes, so a base path of Data\Users becomes
            // Data/Users.
            switch (docType)
            {
                case DocumentTypes.DynamicPages:
                case DocumentTypes.StyleSheets:
                case DocumentTypes.Javascript:
                case DocumentTypes.MiscellaneousData:
                case DocumentTypes.Media:
                    return base.GetDocumentPath(docType);
                default:
                    return base.GetDocumentPath(docType).Replace("\\","/");
            }
        }
        public override string ServerRootPath
        {
            get
            {
                // Azure Blob storage doesn't accept the "\" character.
                return m_serverRoot.Replace("\\","/");
            }
        }

        #endregion

        #region Cache Handling overrides

        public override bool CopyAssembliesToLocalVersionsFolder(string sourcePath
            , string sourceFileName
            , string targetFileName
            , string version
            , bool fromServer = false
            , bool includeSymbols = false)
        {
            // Copies from a local source go to the base implementation; only copies with
            // fromServer set read from the container.
            if (!fromServer)
                return base.CopyAssembliesToLocalVersionsFolder(sourcePath, sourceFileName, targetFileName, version, fromServer, includeSymbols);

            string versionDir = Path.Combine(LocalVersionsPath, version);
            string localDstFile = Path.Combine(versionDir, targetFileName);
            try
            {
                // if dir doesn't exist create it.
                if (!Directory.Exists(versionDir))
                {
                    Directory.CreateDirectory(versionDir);
                }

                // The blob is hashed through this class's DownloadToStream, which rewinds the
                // stream first. The copy is skipped only when both hashes exist and match byte for
                // byte.
                byte[] srcHash = GetMD5Hash( DownloadToStream(CombinePath(sourcePath, sourceFileName)));
                byte[] dstHash = GetMD5Hash(localDstFile);

                // copy if updated only or if doesn't exist.
                if (srcHash != null && dstHash != null && srcHash.SequenceEqual(dstHash)) return true; // no change
                // A download happens only when no local copy exists yet. The blob name is built
                // with Path.Combine and its backslashes are swapped for slashes.
                if (!File.Exists(localDstFile)) return CloudContainer.Download(Path.Combine(sourcePath, sourceFileName).Replace("\\","/"), localDstFile);
            }
            catch (Exception ex)
            {
                // Any failure, such as creating the folder or reading the blob, is logged with
                // this object as the source and reported as false.
                CYVIVEXKernel.LogException(600, this, ex);
                return false;
            }
            // Success is judged by whether the target file is now on disk.
            return File.Exists(localDstFile);
        }

        public override bool CopyAssembliesToLocalCopyFolder(string sourcePath
            , string sourceFileName
            , string targetFileName = null
            , bool fromServer = false
            , bool includeSymbols = false)
        {
            if (!fromServer)
                return base.CopyAssembliesToLocalCopyFolder(sourcePath, sourceFileName, targetFileName, fromServer, includeSymbols);

            // Make locally a copy of binaries
            string localDstFile = Path.Combine(LocalBinaryCopyPath, targetFileName == null ? sourceFileName : targetFileName);

            try
            {

                byte[] srcHash = GetMD5Hash(DownloadToStream(CombinePath(sourcePath, sourceFileName)));
                byte[] dstHash = GetMD5Hash(localDstFile);
                if (srcHash != null && dstHash != null && srcHash.SequenceEqual(dstHash)) return true; // no change

                // Here the download runs whenever the hashes differ or either hash is missing,
                // using the container's default of overwriting. Its boolean result is ignored, and
                // the File.Exists check below decides the outcome.
                CloudContainer.Download(CombinePath(sourcePath, sourceFileName), localDstFile);
                // Not possible to copy from blob to disk. Must use the container interface.
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(600, this, ex);
                return false;
            }
            return File.Exists(localDstFile);
        }

        public override bool DeployAssemblyOnServer(string sourceFilePath, string targetFileName)
        {
            return base.DeployAssemblyOnServer(sourceFilePath, targetFileName);
        }

        #endregion

        #region Azure CloudFileSystem Specific

        public bool CloudFileExists(string filePath)
        {
            try
            {
                // A Windows-style path is normalised to slashes before the lookup. A null path
                // throws inside the try, so it is logged and returns false.
                filePath = filePath.Replace("\\","/");
                return CloudContainer.FileExists(filePath);
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(600, this, ex);
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Example: "a\\b/" and "/c.dll" join to "a\\b///c.dll". Swapping the backslash gives
        /// "a/b///c.dll", the first Replace gives "a/b//c.dll" and the second gives "a/b/c.dll".
        /// Any leading slash is trimmed, so the result stays a relative blob name.
        /// </summary>
        public override string CombinePath(string part1, string part2)
        {
            // Azure needs short relative. should stay transparent. Use FileUri to get real url
            return (part1 + "/" + part2).Replace("\\", "/").Replace("//", "/").Replace("//", "/").TrimStart('/');
        }

        public override Stream DownloadToStream(string filePath)
        {
            Stream st =  base.DownloadToStream(filePath);
            // The stream is rewound so readers start at byte 0; a null or empty stream is returned
            // as it is.
            if (st != null && st.Length > 0) st.Seek(0, SeekOrigin.Begin);
            return st;
        }

        public override bool UploadFromStream(string filePath, Stream stream)
        {
            return base.UploadFromStream(filePath, stream);
        }

        public override byte[] ReadAllBytes(string filePath)
        {
            // Relies on the stream being a MemoryStream, as AzureStorageManager returns it. A null
            // stream or any other stream type gives null. ToArray copies the whole buffer whatever
            // the current position.
            MemoryStream st = DownloadToStream(filePath) as MemoryStream;
            return (st == null) ? null : st.ToArray();
        }
    }
}
