using System.Threading.Tasks;
using System.Text;
using System;
using PCLStorage;
using CYVIVEX.Library;
using System.Text.RegularExpressions;
using System.IO;

namespace CYVIVEX.Kernel.File
{
    public class FileUtils : IFileUtils
    {
        /// <summary>
        /// Writes the line to file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="lineToWrite">The line to write.</param>
        /// <param name="append">if set to <c>true</c> [append].</param>
        /// <returns></returns>
        public virtual async Task WriteLineToFile(IFile file, string lineToWrite, bool append = true)
        {
            // Any read or write failure is swallowed; callers get no signal that the line was not
            // written.
            try
            {
                if (file != null)
                {
                    try
                    {
                        if (append)
                        {
                            // Append rewrites the whole file from its current text, so cost grows
                            // with file size.
                            var current = await file.ReadAllTextAsync();
                            StringBuilder sb = new StringBuilder(current);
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
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces the invalid file name characters in the provided filename with the specified replacement.
        /// </summary>
        /// <param name="originalName">The orignal name.</param>
        /// <param name="replacement">The string to replace any invalid character with</param>
        /// <returns>Valid Filename</returns>
        public string GetValidFileName(string originalName, string replacement)
        {
            // A null name comes back as null.
            string t = originalName;

            if (t != null)
            {
                string invalidChars = new string(Path.GetInvalidFileNameChars());
                // Escaping lets the invalid characters sit inside one character class, replacing
                // each occurrence one-for-one.
                string invalidReStr = string.Format(@"[{0}]", Regex.Escape(invalidChars));

                t = new Regex(invalidReStr).Replace(t, replacement);
            }

            return t;
        }

        /// <summary>
        /// Saves the image from a bitmap to a File in the temp drive
        /// </summary>
        /// <param name="writeableBitmap">The Bitmap, this param is object just to comply with Interface implementations </param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public virtual async Task SaveImage(object writeableBitmap, string filename)
        {
            
        }
    }
}
