/*
 * Declares file helpers: asynchronously writing a line to a PCLStorage file, appending by default,
 * and deriving a valid file name by using a replacement string.
 */
using System.Threading.Tasks;
using PCLStorage;

namespace CYVIVEX.Kernel.File
{
    public interface IFileUtils
    {
        Task WriteLineToFile(IFile file, string lineToWrite, bool append = true);
        string GetValidFileName(string originalName, string replacement);
    }
}
