/*
 * Unpacks a customizing's Base64-encoded zip of binaries into the local copy folder, then removes
 * the temporary zip and its extraction folder. The zip gets a GUID name under the local temporary
 * path and is extracted to a folder with that same name minus ".zip". Each top-level file is moved
 * only if the target does not yet hold a file of that name. Any exception makes the copy report
 * false.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace CYVIVEX.Kernel.Classes.DataObjects.Kernel
{
    public class DatabaseCustomizingManager : AbstractCustomizingManager
    {       
        public DatabaseCustomizingManager(CYVIVEXEnvironment environment, bool useUICustomizing) : base(environment, useUICustomizing) { }

        protected override bool CopyAssembliesToLoalShare(CustomizingClass customizing, Version version, bool forced)
        {
            try
            {
                var returnValue = true;
                var contents = customizing.Binaries;                
                var compressedFileFullPath = CyvivexEnvironment.FileSystem.LocalTemporaryPath + Guid.NewGuid().ToString() + ".zip";
                var zipFile = compressedFileFullPath.Replace(".zip", "");

                returnValue &= FileSystem.UploadFromBase64(compressedFileFullPath, contents, true);

                string path = LocalCopyFolderPath;

                System.IO.Compression.ZipFile.ExtractToDirectory(compressedFileFullPath, zipFile);

                foreach (var file in Directory.GetFiles(zipFile))
                {
                    // Keeps the text after the last backslash, e.g. "C:\tmp\abc\X.dll" gives
                    // "X.dll"; it is appended directly, so LocalCopyFolderPath must end with a
                    // separator.
                    string[] str = file.Split(@"\".ToCharArray());
                    var f = LocalCopyFolderPath + str[str.Length - 1];
                        
                    if (!File.Exists(f)) {
                        // Tested before the general ".dll" case, so "FooUI.dll" is skipped rather
                        // than copied when UI customizing is off.
                        if (file.EndsWith("UI.dll", StringComparison.OrdinalIgnoreCase))
                        {
                            if (UseUICustomzing)
                            {
                                File.Move(file, f);
                            }
                        } else if (file.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                        {
                            File.Move(file, f);
                        }
                        else if (file.EndsWith("UI.pdb", StringComparison.OrdinalIgnoreCase) & forced) {
                            if (UseUICustomzing)
                            {
                                File.Move(file, f);
                            }
                        }
                        else if (file.EndsWith(".pdb", StringComparison.OrdinalIgnoreCase) & forced)
                        {
                            File.Move(file, f);
                        }
                    }
                }

                // Files not moved remain in the extraction folder and are deleted with it.
                returnValue &= deleteTempFiles(compressedFileFullPath);

                return returnValue;
            }
            catch
            {
                return false;
            }
        }
               
        protected bool deleteTempFiles(string zipFileName)
        {
            try
            {
                File.Delete(zipFileName);

                // Derives the extraction folder exactly as the copy method did, by dropping
                // ".zip".
                if (DeleteDirectory(zipFileName.Replace(".zip", "")))
                {
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(111, this, ex);
                return false;
            }
        }

        /// <summary>
        /// Directory.Delete is non-recursive here, so contents are emptied first; a leftover
        /// subdirectory makes it throw, returning false.
        /// </summary>
        private bool DeleteDirectory(string path)
        {
            try
            {
                foreach (string file in System.IO.Directory.GetFiles(path))
                {
                    System.IO.File.Delete(file);
                }

                foreach (string subDirectory in System.IO.Directory.GetDirectories(path))
                {
                    DeleteDirectory(subDirectory);
                }

                System.IO.Directory.Delete(path);

                return true;
            }
            catch
            {
                return false;
            }
        }

    }
}
