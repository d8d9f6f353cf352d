/*
 * File entry: display name, file name, full path, folder and an untyped Tag.
 */
using System;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IFileItem
    {
        string DisplayName { get; set; }
        string FileName { get; set; }
        string FullPath { get; set; }
        string FolderName { get; set; }
        Object Tag { get; set; }
    }
}
