/*
 * Static helpers that classify files by extension and turn PDFs and images into small bitmaps. A
 * PDF is copied or downloaded into a temporary file, its first page is rendered by
 * GhostscriptWrapper into a second temporary file, and that file goes through
 * CreateThumbnailForImage, which loads it with LoadImage and scales it. LoadImage reads a file
 * found on local disk and otherwise reads the bytes through the given IFileSystem. The bitmap
 * methods log failures with kernel codes and return null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using CYVIVEX.Kernel;

namespace CYVIVEX.Document
{
    internal static class DocumentUtility
    {
        public static string BITMAP_FILE_EXTENSION = ".BMP";
        public static string PDF_FILE_EXTENSION = ".PDF";

        /// <summary>
        /// Entries are upper case with the leading dot, which is the form IsImageFile compares
        /// after upper-casing Path.GetExtension.
        /// </summary>
        public static string[] ImageFileTypes = new string[] { BITMAP_FILE_EXTENSION, ".GIF", ".PNG", ".JPG", ".JPEG" };

        public static Bitmap LoadImage(string fileName)
        {
            return LoadImage(fileName, null);
        }

        public static Bitmap LoadImage(string fileName, IFileSystem filesystem)
        {
            // fs is null when the file exists locally or no file system was given, and both cases
            // take the local branch below.
            IFileSystem fs = File.Exists(fileName) ? null : filesystem;

            try
            {
                Image image = null;
                Bitmap bitmap = null;

                //let the OS create the temporary file name - ensures the path always exists and
                //never collides with anything else on the system
                string fileBmp = Path.GetTempFileName();
                if (fs == null)
                {
                    FileInfo fi = new FileInfo(fileName);
                    if (fi.Exists)
                    {
                        fi.CopyTo(fileBmp, true);
                        using (FileStream stream = new FileStream(fileBmp, FileMode.Open))
                        using (Bitmap loaded = new Bitmap(stream))
                        {
                            // The decoded bitmap is copied because a Bitmap built from a stream
                            // needs that stream for its lifetime; the copy lets the stream close
                            // and the temporary file be deleted.
                            bitmap = new Bitmap(loaded);
                        }
                        File.Delete(fileBmp);
                    }
                }
                else
                {
                    // The file system resolves the name; a null byte array skips decoding and the
                    // result is null.
                    byte[] bdata = filesystem.ReadAllBytes(fileName);
                    if (!string.IsNullOrEmpty(fileBmp) && bdata != null)
                    {
                        File.WriteAllBytes(fileBmp, bdata);
                        using (FileStream stream = new FileStream(fileBmp, FileMode.Open))
                        using (Bitmap loaded = new Bitmap(stream))
                        {
                            bitmap = new Bitmap(loaded);
                        }
                        File.Delete(fileBmp);
                    }

                }

                //return the bitmap
                if (image != null)
                    return new Bitmap(image);

                return bitmap;
            }
            catch (Exception Ex)
            {
                // Any failure, such as empty or undecodable data, is logged as 402 and the method
                // returns null.
                CYVIVEXKernel.LogException(402, null, Ex);
            }

            return null;
        }

        public static bool IsPdfDocument(string fileName)
        {
            try
            {
                // Both 'a.pdf' and 'A.Pdf' match because the extension is upper-cased; a null name
                // makes ToUpper throw, and the catch turns that into false.
                return Path.GetExtension(fileName).ToUpper().Equals(PDF_FILE_EXTENSION);
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool IsImageFile(string fileName)
        {
            try
            {
                return ImageFileTypes.Contains(Path.GetExtension(fileName).ToUpper());
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static Bitmap CreateThumbnailForPDF(IFileSystem fileSystem, string fileName, int size, string tempFolder = null)
        {
            try
            {
                //let the OS create the temporary file name - ensures the path always exists and
                //never collides with anything else on the system
                string tmpfileBitmap = Path.GetTempFileName();
                // The PDF is downloaded only for a cloud file system and only when no local file
                // exists at the name; every other case treats fileName as a local path and copies
                // it.
                if (fileSystem != null && fileSystem.Type == FileSystemTypes.Cloud && !File.Exists(fileName))
                {
                    string tmpfilePDF = Path.GetTempPath() + Guid.NewGuid().ToString() + '.' + PDF_FILE_EXTENSION.TrimStart('.');
                    var stream = fileSystem.DownloadToStream(fileName) as MemoryStream;

                    File.WriteAllBytes(tmpfilePDF, stream.ToArray());
                    GenerateThumbnail(tmpfilePDF, tmpfileBitmap);
                    File.Delete(tmpfilePDF);
                }
                else
                {
                    string tmpfilePDF = Path.GetTempFileName();
                    //Copy input file to temp file, GhostScript will lock the file => resulting in an error log file on each CYVIVEX startup!
                    File.Copy(fileName, tmpfilePDF, true);
                    GenerateThumbnail(tmpfilePDF, tmpfileBitmap);
                    // remove temp file
                    File.Delete(tmpfilePDF);
                }

                // do the work
                Bitmap bmpOut = CreateThumbnailForImage(tmpfileBitmap, size, fileSystem);

                // remove temp file
                File.Delete(tmpfileBitmap);

                // Null when Ghostscript produced nothing, because loading the empty temporary file
                // fails inside LoadImage and is logged there.
                return bmpOut;
            }
            catch (Exception Ex)
            {
                // Other errors, such as a missing local file or a download that is not a
                // MemoryStream, are logged as 401 and give null.
                CYVIVEXKernel.LogException(401, null, Ex);
            }
            return null;
        }

        private static void GenerateThumbnail(string fileName, string bitmap)
        {
            if (!string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(bitmap))
            {
                try
                {
                    // Renders only page 1 at 100 by 100 dpi as JPEG data into the bitmap path,
                    // through the 32- or 64-bit Ghostscript DLL.
                    GhostscriptWrapper.GeneratePageThumb(fileName, bitmap);
                }
                catch (Exception ex)
                {
                    // Errors are not rethrown, so the caller carries on and sees the failure only
                    // as an empty output file.
                    CYVIVEXKernel.LogException(6138, null, ex);
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 20028, null, "Ghostscript library not installed!");
                }
            }
        }

        public static Bitmap CreateThumbnailForImage(string fileName, int size, IFileSystem fileSystem)
        {
            // Load image
            try
            {
                using (var image = LoadImage(fileName, fileSystem))
                {
                    if (image != null)
                    {
                        // calculate reduction factor
                        // always calculate from original high resolution image for best results
                        double factor = (double)image.Width / image.Height;

                        int result_width;
                        int result_height;

                        // calculate new width and height
                        if (image.Width < image.Height)
                        {
                            // Portrait images take the full size as height, e.g. 600x800 at 128
                            // gives factor 0.75, so 96x128.
                            result_width = (int)Math.Round(size * factor, 0);
                            result_height = size;
                        }
                        else
                        {
                            // Landscape and square images take the full size as width, e.g.
                            // 800x600 at 128 gives 128x96. A very thin image can round a side to
                            // 0, which makes the Bitmap constructor throw and the method return
                            // null.
                            result_width = size;
                            result_height = (int)Math.Round(size / factor, 0);
                        }

                        Bitmap myThumbnail = new Bitmap(image, new Size(result_width, result_height));

                        // clear without preserving contents of memory again
                        Bitmap clearThumbnail = new Bitmap(result_width, result_height);

                        // draw original image to the target image 
                        Graphics.FromImage(clearThumbnail).DrawImage(myThumbnail,
                            new Rectangle(0, 0, result_width, result_height),
                            new Rectangle(0, 0, result_width, result_height),
                        GraphicsUnit.Pixel);

                        return clearThumbnail;
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged as 400; a null from LoadImage also ends in null, without logging here.
                CYVIVEXKernel.LogException(400, null, Ex);
            }
            return null;
        }

        public static string NormalizePath(string path)
        {
            return Path.GetFullPath(new Uri(path).LocalPath)
                       .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                       .ToUpperInvariant();
        }
    }
}
