/*
 * Describes one file entry, as returned by ILocalStorage.GetFileList, with an untyped Tag slot.
 */
namespace CYVIVEX.Library.Interfaces
{
    public interface IFileItem
    {
        string DisplayName { get; set; }
        string FileName { get; set; }
        string FullPath { get; set; }
        string FolderName { get; set; }
        object Tag { get; set; }
    }
}
