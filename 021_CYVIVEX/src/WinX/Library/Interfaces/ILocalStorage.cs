/*
 * File access by file name and folder within one of four StorageType areas. It saves and restores
 * bytes, launches files or URIs and returns file URIs. It also deletes a file or a folder's
 * contents and lists a folder as IFileItem entries.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface ILocalStorage
    {
        /// <summary>
        /// Only Save and Restore default storage to LocalStorage; every other call needs it passed.
        /// </summary>
        Task<bool> Save(byte[] data, string fileName, string folderName, StorageType storage = StorageType.LocalStorage);
        Task<byte[]> Restore(string fileName, string folderName, StorageType storage = StorageType.LocalStorage);
        Task LaunchFile(string fileName, string folderName, StorageType storage);
        Task<string> GetFileURI(string fileName, string folderName, StorageType storage);
        Task LaunchURI(string uri);
        Task DeleteFolderContents(string folderName, StorageType storage);
        Task DeleteFile(string fileName, string folderName, StorageType storage);
        Task<IList<IFileItem>> GetFileList(string folderName, StorageType storage);
    }
    /// <summary>
    /// LocalStorage is listed first, so it is value 0 and also default(StorageType); reordering
    /// members changes the stored numbers.
    /// </summary>
    public enum StorageType
    {
        LocalStorage,
        TempStorage,
        RoamingStorage,
        PublicLibrary
    }
}
