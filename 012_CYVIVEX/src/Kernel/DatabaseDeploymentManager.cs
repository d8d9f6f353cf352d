/*
 * Deploys registered files by packing them into a zip archive and storing its Base64 content on
 * the customizing object. Execute copies the files into a fresh temporary folder named by a GUID,
 * zips that folder next to itself, reads the archive as Base64, then deletes both the archive and
 * the folder.
 */
using System;

using System.IO.Compression;
using System.IO;


namespace CYVIVEX.Kernel
{
    public class DatabaseDeploymentManager : AbstractDeploymentManager
    {
        private CustomizingClass Customizing { get; set; }

        public DatabaseDeploymentManager(CustomizingClass customizing, CYVIVEXEnvironment cyvivexEnvironment)
            : base(cyvivexEnvironment)
        {
            Customizing = customizing;
        }


        public override bool Execute()
        {
            // Any failure while copying, zipping or reading returns false, and Binaries is then
            // left unchanged because it is assigned last.
            try
            {
                string asBase64 = DataToBase64();
                Customizing.Binaries = asBase64;
                return true;
            }
            catch
            {
                return false;
            }
        }

        private string DataToBase64()
        {
            string zipToCreate = CreateZipFile();
            string ZipFile = CyvivexEnvironment.FileSystem.GetContentAsBase64(zipToCreate);
            // Cleanup runs only after the content has been read; its result is ignored, so
            // leftover temporary files do not fail the deployment.
            DeleteTempFiles(zipToCreate);
            return ZipFile;
        }

        private void CopyFilesToEmptyFolder(string folderPath)
        {
            Directory.CreateDirectory(folderPath);
            foreach (var file in FilesToDeploy)
            {                
                // File.Copy without overwrite throws when two registered files share a name, which
                // makes Execute return false.
                File.Copy(file.Path, folderPath+ @"\" + file.Name);
            }
        }

        protected virtual string CreateZipFile()
        {
            Guid guid = Guid.NewGuid();
            // The GUID gives each run its own folder; the zip path is the folder path plus .zip,
            // and DeleteTempFiles relies on that to find the folder again.
            string tempFolder = CyvivexEnvironment.FileSystem.LocalTemporaryPath + guid.ToString();
            string zipFileName = tempFolder + ZIP_SUFFIX;
            CopyFilesToEmptyFolder(tempFolder);
            ZipFile.CreateFromDirectory(tempFolder, zipFileName);
            return zipFileName;
        }

        protected virtual bool DeleteTempFiles(string zipFileName)
        {
            try
            {
                File.Delete(zipFileName);
                if (DeleteDirectory(zipFileName.Replace(ZIP_SUFFIX, "")))
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                CYVIVEXKernel.LogException(112, this, e);
                return false;
            }
        }

        private bool DeleteDirectory(string path)
        {
            try
            {
                foreach (var item in Directory.GetFiles(path))
                {
                    File.Delete(item);
                }

                foreach (var subFolder in Directory.GetDirectories(path))
                {
                    DeleteDirectory(subFolder);
                }

                Directory.Delete(path);

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
