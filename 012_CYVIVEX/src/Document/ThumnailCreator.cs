/*
 * Holds one source path and turns it into a bitmap thumbnail whose longer side is at most
 * MAX_THUMBNAIL_SIZE pixels. CreateThumbnail chooses the route by file extension: PDFs go to
 * DocumentUtility.CreateThumbnailForPDF with the environment's file system, and images go to
 * CreateThumbnailForImage, which tries local disk first. The last result is also kept in
 * Thumbnail.
 */
using System.Drawing;
using CYVIVEX.Kernel;

namespace CYVIVEX.Document
{
    internal class ThumnailCreator
    {
        public static int MAX_THUMBNAIL_SIZE = 128;

        public string SourceImageFileName { get; set; }
 
        protected virtual CYVIVEXEnvironment Environment { get; set; }
        public Bitmap Thumbnail { get; set; }
        public ThumnailCreator(CYVIVEXEnvironment environment, string folderName, string sourceFileName)
        {
            Environment = environment;
            // The two parts are joined with a doubled backslash and no other normalization.
            this.SourceImageFileName = folderName + "\\\\" + sourceFileName;
            this.Thumbnail = null;
        }

        public ThumnailCreator(CYVIVEXEnvironment environment, string sourceFileName)
        {
            Environment = environment;
            this.SourceImageFileName = sourceFileName;
            this.Thumbnail = null;
        }

        public virtual Bitmap CreateThumbnail(IFileSystem fs)
        {
            return this.CreateThumbnail(MAX_THUMBNAIL_SIZE, fs);
        }
        public virtual Bitmap CreateThumbnail(int size, IFileSystem fileSystem)
        {
            // Reset first, so a rejected size or unsupported extension leaves Thumbnail null
            // instead of the previous result.
            this.Thumbnail = null;

            if (size > 0)
            {
                // Oversized requests are clamped, not rejected: 300 becomes 128 after a warning.
                if (size > MAX_THUMBNAIL_SIZE)
                {
                    CYVIVEXKernel.LogWarning(System.Reflection.MethodInfo.GetCurrentMethod(), 20011, this, $"Maximum thumbnail size of 128 exceeded.");
                    size = MAX_THUMBNAIL_SIZE;
                }

                if (DocumentUtility.IsPdfDocument(this.SourceImageFileName))
                {
                    // Without an environment file system no PDF thumbnail is made, even for a
                    // local PDF.
                    if (Environment != null && Environment.FileSystem != null)
                    {
                        this.Thumbnail = DocumentUtility.CreateThumbnailForPDF(Environment.FileSystem, this.SourceImageFileName, size);
                    }
                }
                else if (DocumentUtility.IsImageFile(this.SourceImageFileName))
                {
                    // local file possible for testing, should never exist in production environment
                    // as thumbnail should only be fetched from the file system of the environment
                    if (System.IO.File.Exists(this.SourceImageFileName))
                    {
                        // Passing null keeps LoadImage on the local path.
                        this.Thumbnail = DocumentUtility.CreateThumbnailForImage(this.SourceImageFileName, size, null);
                    }
                    else
                    {
                        if(Environment != null && Environment.FileSystem != null)
                        {
                            this.Thumbnail = DocumentUtility.CreateThumbnailForImage(this.SourceImageFileName, size, Environment.FileSystem);
                        }
                    }
                }
            }
            else
            {
                CYVIVEXKernel.LogWarning(System.Reflection.MethodInfo.GetCurrentMethod(), 20010, this, $"Invalid thumbnail size: {size}");
            }

            // Null when the size is not positive, the extension is neither PDF nor a listed image
            // type, or rendering failed.
            return this.Thumbnail;
        }
    }
}
