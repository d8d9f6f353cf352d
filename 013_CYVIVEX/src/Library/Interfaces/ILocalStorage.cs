/*
 * Declares local file access: saving, restoring, listing, deleting and launching files and URIs.
 * Many members come in two forms, one addressing a folder name inside a StorageType base location
 * and one a full directory path. Restore also accepts a Uri. Every member except CombinePath
 * returns a Task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CYVIVEX.Library.Interfaces
{
    public interface ILocalStorage
    {
        /// <summary>
        /// folders is a params array, so zero or more nested folder names can follow the base
        /// location.
        /// </summary>
        Task<string> GetPathAndCreateFoldersIfNecessary(string fileName, StorageType basePath, params string[] folders);

        Task<bool> Save(byte[] data, string fileName, string directoryPath);
        Task<bool> Save(byte[] data, string fileName, string folderName, StorageType storage);

        Task<byte[]> Restore(Uri uri);
        Task<byte[]> Restore(string path);
        Task<string> RestoreText(Uri uri);
        Task<byte[]> Restore(string fileName, string folderName, StorageType storage);

        /// <summary>
        /// displayApplicationPicker defaults to false; the bool result reports whether the launch
        /// went through.
        /// </summary>
        Task<bool> LaunchFile(string fileName, string folderName, StorageType storage, bool displayApplicationPicker = false);
        Task<string> GetFileURI(string fileName, string folderName, StorageType storage);
        Task<string> GetFileURI(string fileName, string directoryPath);
        Task LaunchURI(string uri);

        Task DeleteFolderContents(string folderName, StorageType storage);
        Task DeleteFile(string fileName, string folderName, StorageType storage);
        Task DeleteFile(string fileName, string directoryPath);

        Task<IList<IFileItem>> GetFileList(string folderName, StorageType storage);
        Task<IList<IFileItem>> GetFileList(string directoryPath);

        Task<bool> IsFileAvailable(string filePath);
        Task CopyFileFromUri(Uri fileUri, string destionationFolderName, StorageType destionationStorage);

        string CombinePath(params string[] elements);
    }
}
