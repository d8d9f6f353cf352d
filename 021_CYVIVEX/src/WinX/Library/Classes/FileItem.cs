/*
 * Plain settable bag describing a file; FullPath is stored on its own, not derived from FolderName
 * and FileName, and Tag holds any caller object.
 */
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    public class FileItem : IFileItem
    {
        public string DisplayName { get; set; }

        public string FileName { get; set; }

        public string FullPath { get; set; }

        public string FolderName { get; set; }

        public object Tag { get; set; }
    }
}
