using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Tests.Classification
{
    /// <summary>
    /// The host's local storage over a folder: every storage type is a subfolder named by its number, and
    /// ms-appx:/// (the app package) is the application folder, where the build puts the assets.
    /// </summary>
    sealed class FolderStorage : ILocalStorage
    {
        public FolderStorage()
        {
            // The GUID in "N" format (32 hex digits, no hyphens) gives each instance a root of its
            // own, so two storages never see each other's files. The folder is not created here;
            // Write creates it on the first save.
            Root = Path.Combine(Path.GetTempPath(), "cyvivex-" + Guid.NewGuid().ToString("N"));
        }

        public string Root { get; }

        /// <summary>
        /// Example: folderName "a\b" with a storage numbered 2 gives Root/2/a/b on Unix. A null or
        /// empty folderName becomes "", which Path.Combine skips, so the file lands directly in
        /// Root/2.
        /// </summary>
        string Folder(string folderName, StorageType storage) =>
            Path.Combine(Root, ((int)storage).ToString(), (folderName ?? "").Replace('\\', Path.DirectorySeparatorChar));

        /// <summary>
        /// This method's name hides the System.IO.Directory class inside FolderStorage, so the
        /// class is written out in full wherever the code needs it.
        /// </summary>
        string Directory(string directoryPath) => Path.Combine(Root, directoryPath.Replace('\\', Path.DirectorySeparatorChar));

        static string LocalPath(string pathOrUri) =>
            Uri.TryCreate(pathOrUri, UriKind.Absolute, out var uri) && uri.IsFile ? uri.LocalPath : pathOrUri;

        /// <summary>
        /// The whole folder chain is created first; CreateDirectory does nothing for folders that
        /// already exist. An existing file is overwritten. An I/O failure throws at once instead of
        /// giving false, so a completed task always carries true.
        /// </summary>
        static Task<bool> Write(byte[] data, string folder, string fileName)
        {
            System.IO.Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, fileName), data);
            return Task.FromResult(true);
        }

        static Task<byte[]> Read(string path) => Task.FromResult(File.Exists(path) ? File.ReadAllBytes(path) : null);

        public Task<bool> Save(byte[] data, string fileName, string directoryPath) => Write(data, Directory(directoryPath), fileName);
        public Task<bool> Save(byte[] data, string fileName, string folderName, StorageType storage) => Write(data, Folder(folderName, storage), fileName);
        public Task<byte[]> Restore(Uri uri) => Read(uri.LocalPath);
        public Task<byte[]> Restore(string path) => Read(LocalPath(path));
        public Task<byte[]> Restore(string fileName, string folderName, StorageType storage) => Read(Path.Combine(Folder(folderName, storage), fileName));
        public Task<string> GetFileURI(string fileName, string folderName, StorageType storage) =>
            Task.FromResult(new Uri(Path.Combine(Folder(folderName, storage), fileName)).AbsoluteUri);
        public Task<string> GetFileURI(string fileName, string directoryPath) =>
            Task.FromResult(new Uri(Path.Combine(Directory(directoryPath), fileName)).AbsoluteUri);
        public Task<bool> IsFileAvailable(string filePath) => Task.FromResult(File.Exists(LocalPath(filePath)));
        /// <summary>
        /// Null elements become "" because Path.Combine throws on a null element, while it skips
        /// empty ones.
        /// </summary>
        public string CombinePath(params string[] elements) => Path.Combine(elements.Select(e => e ?? "").ToArray());

        /// <summary>
        /// A missing folder gives an empty list, not null. Only files directly in the folder are
        /// listed; subfolders and their files are not.
        /// </summary>
        public Task<IList<IFileItem>> GetFileList(string folderName, StorageType storage)
        {
            var folder = Folder(folderName, storage);
            IList<IFileItem> files = System.IO.Directory.Exists(folder)
                ? System.IO.Directory.GetFiles(folder).Select(f => (IFileItem)new FileItem { FileName = Path.GetFileName(f), FullPath = f }).ToList()
                : new List<IFileItem>();
            return Task.FromResult(files);
        }

        public Task CopyFileFromUri(Uri fileUri, string destionationFolderName, StorageType destionationStorage)
        {
            var source = fileUri.Scheme == "ms-appx"
                ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileUri.AbsolutePath.TrimStart('/'))
                : fileUri.LocalPath;
            return Write(File.ReadAllBytes(source), Folder(destionationFolderName, destionationStorage), Path.GetFileName(source));
        }

        public Task<string> GetPathAndCreateFoldersIfNecessary(string fileName, StorageType basePath, params string[] folders) => throw new NotSupportedException();
        public Task<string> RestoreText(Uri uri) => throw new NotSupportedException();
        public Task<bool> LaunchFile(string fileName, string folderName, StorageType storage, bool displayApplicationPicker = false) => throw new NotSupportedException();
        public Task LaunchURI(string uri) => throw new NotSupportedException();
        public Task DeleteFolderContents(string folderName, StorageType storage) => throw new NotSupportedException();
        public Task DeleteFile(string fileName, string folderName, StorageType storage) => throw new NotSupportedException();
        public Task DeleteFile(string fileName, string directoryPath) => throw new NotSupportedException();
        public Task<IList<IFileItem>> GetFileList(string directoryPath) => throw new NotSupportedException();
    }
}
