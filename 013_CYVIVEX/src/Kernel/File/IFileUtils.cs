/*
 * File helpers over PCLStorage: write a line to a file (appending by default), build a valid file
 * name using a replacement string, and save an image.
 */
using PCLStorage;
using System.Threading.Tasks;

namespace CYVIVEX.Kernel.File
{
    public interface IFileUtils
    {
        Task WriteLineToFile(IFile file, string lineToWrite, bool append = true);
        string GetValidFileName(string originalName, string replacement);
        Task SaveImage(object image, string filename);
    }
}
