using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using PCLStorage;

namespace CYVIVEX.Kernel.File
{
    /// <summary>
    /// Default file helpers of the Kernel: appending a line to a file and cleaning file names.
    /// </summary>
    public class FileUtils : IFileUtils
    {
        /// <summary>
        /// Append rewrites the whole file from its current text; failures are swallowed.
        /// </summary>
        public virtual async Task WriteLineToFile(IFile file, string lineToWrite, bool append = true)
        {
            if (file == null)
                return;
            try
            {
                if (append)
                {
                    var sb = new StringBuilder(await file.ReadAllTextAsync());
                    sb.AppendLine(lineToWrite);
                    await file.WriteAllTextAsync(sb.ToString());
                }
                else
                    await file.WriteAllTextAsync(lineToWrite);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each character not allowed in file names is replaced by the replacement; null stays null.
        /// </summary>
        public string GetValidFileName(string originalName, string replacement)
        {
            if (originalName == null)
                return null;
            string invalid = string.Format(@"[{0}]", Regex.Escape(new string(Path.GetInvalidFileNameChars())));
            return new Regex(invalid).Replace(originalName, replacement);
        }
    }
}
