using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace CYVIVEX.SmartStudio.Tools
{
    /// <summary>
    /// Copies an environment's file storage for export and import: folder copies, zip packages,
    /// and blob container copies through AzCopy (its path is in the database settings page).
    /// Each returns whether it succeeded.
    /// </summary>
    public static class FileSystemHelper
    {
        /// <summary>
        /// Downloads the blob container at the address into the folder.
        /// </summary>
        public static Task<bool> CopyAzureFileSystem(Uri source, string sourceKey, string destinationPath)
        {
            return RunAzCopy(string.Format("/Source:\"{0}\" /Dest:\"{1}\" /SourceKey:\"{2}\" /S /Y", source, destinationPath, sourceKey));
        }

        /// <summary>
        /// Uploads the folder into the blob container at the address.
        /// </summary>
        public static Task<bool> CopyAzureFileSystem(string sourcePath, Uri destination, string destinationKey)
        {
            return RunAzCopy(string.Format("/Source:\"{0}\" /Dest:\"{1}\" /DestKey:\"{2}\" /S /Y", sourcePath, destination, destinationKey));
        }

        public static Task<bool> CopyFileSystem(string sourcePath, string destinationPath)
        {
            return Task.Run(() =>
            {
                foreach (string directory in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
                    Directory.CreateDirectory(Path.Combine(destinationPath, directory.Substring(sourcePath.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)));
                Directory.CreateDirectory(destinationPath);
                foreach (string file in Directory.GetFiles(sourcePath, "*", SearchOption.AllDirectories))
                    File.Copy(file, Path.Combine(destinationPath, file.Substring(sourcePath.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)), true);
                return true;
            });
        }

        /// <summary>
        /// Zips the folder into the package file (replacing an older one).
        /// </summary>
        public static Task<bool> CreatePackage(string sourcePath, string packageFile)
        {
            return Task.Run(() =>
            {
                if (File.Exists(packageFile))
                    File.Delete(packageFile);
                ZipFile.CreateFromDirectory(sourcePath, packageFile);
                return true;
            });
        }

        public static Task<bool> ExtractPackage(string packageFile, string destinationPath)
        {
            return Task.Run(() =>
            {
                ZipFile.ExtractToDirectory(packageFile, destinationPath);
                return true;
            });
        }

        private static Task<bool> RunAzCopy(string arguments)
        {
            return Task.Run(() =>
            {
                var startInfo = new ProcessStartInfo(Properties.DBConnection.Default.AzCopyExePath, arguments)
                {
                    UseShellExecute = false,
                    CreateNoWindow = true
                };
                using (Process process = Process.Start(startInfo))
                {
                    process.WaitForExit();
                    return process.ExitCode == 0;
                }
            });
        }
    }
}
