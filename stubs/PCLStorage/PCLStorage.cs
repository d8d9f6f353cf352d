// Stand-in for the PCLStorage library (not served by a registry): only the members the client
// library calls (file system root, folders, files, text read/write, portable paths), handed on to System.IO.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum CreationCollisionOption
    {
        OpenIfExists = 3
    }

    public interface IFile
    {
        string Name { get; }
        string Path { get; }
    }

    public interface IFolder
    {
        string Name { get; }
        string Path { get; }
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default(CancellationToken));
        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default(CancellationToken));
    }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
        Task<IFolder> GetFolderFromPathAsync(string path, CancellationToken cancellationToken = default(CancellationToken));
    }

    public static class FileSystem
    {
        static readonly IFileSystem current = new FileSystemFolderStorage();

        public static IFileSystem Current { get { return current; } }
    }

    /// <summary>The local storage is the application data folder of the current user.</summary>
    class FileSystemFolderStorage : IFileSystem
    {
        public IFolder LocalStorage
        {
            get { return new FileSystemFolder(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)); }
        }

        public Task<IFolder> GetFolderFromPathAsync(string path, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Like the library: a folder that does not exist gives null.
            IFolder folder = Directory.Exists(path) ? new FileSystemFolder(path) : null;
            return Task.FromResult(folder);
        }
    }

    class FileSystemFolder : IFolder
    {
        public FileSystemFolder(string path)
        {
            Path = path;
            Name = System.IO.Path.GetFileName(path);
        }

        public string Name { get; private set; }
        public string Path { get; private set; }

        /// <summary>
        /// The collision option and the cancellation token are ignored here: an existing file is
        /// always opened as it is and a missing one is created empty, which is what OpenIfExists
        /// does in PCLStorage, where the other options act differently (ReplaceExisting, for one,
        /// empties the file).
        /// </summary>
        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default(CancellationToken))
        {
            string path = System.IO.Path.Combine(Path, desiredName);
            if (!File.Exists(path))
                using (File.Create(path)) { }
            return Task.FromResult<IFile>(new FileSystemFile(path));
        }

        /// <summary>
        /// The option is ignored here as well: Directory.CreateDirectory opens a folder that
        /// already exists and creates any missing parent folders, so every call acts as
        /// OpenIfExists.
        /// </summary>
        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default(CancellationToken))
        {
            string path = System.IO.Path.Combine(Path, desiredName);
            Directory.CreateDirectory(path);
            return Task.FromResult<IFolder>(new FileSystemFolder(path));
        }
    }

    class FileSystemFile : IFile
    {
        public FileSystemFile(string path)
        {
            Path = path;
            Name = System.IO.Path.GetFileName(path);
        }

        public string Name { get; private set; }
        public string Path { get; private set; }
    }

    public static class FileExtensions
    {
        public static Task<string> ReadAllTextAsync(this IFile file)
        {
            return Task.FromResult(File.ReadAllText(file.Path));
        }

        public static Task WriteAllTextAsync(this IFile file, string contents)
        {
            File.WriteAllText(file.Path, contents);
            return Task.FromResult(0);
        }
    }

    public static class PortablePath
    {
        public static char DirectorySeparatorChar { get { return Path.DirectorySeparatorChar; } }

        public static string Combine(params string[] paths)
        {
            return Path.Combine(paths);
        }
    }
}
