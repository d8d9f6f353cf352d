/*
 * Collects files to deploy as path and name pairs and leaves the actual deployment to subclasses:
 * callers register files through DeployFile, then call Execute, which reads the list through
 * FilesToDeploy.
 */
using System.Collections.Generic;

namespace CYVIVEX.Kernel
{
    public abstract class AbstractDeploymentManager
    {
        public const string ZIP_SUFFIX = ".zip";
        private List<FileData> filesToDeploy;

        protected CYVIVEXEnvironment CyvivexEnvironment { get; set; }

        protected List<FileData> FilesToDeploy
        {
            // Returns a copy, so subclasses iterating it cannot change the registered list; adding
            // still goes only through DeployFile.
            get { return new List<FileData>(filesToDeploy); }
        }
        

        public AbstractDeploymentManager(CYVIVEXEnvironment environment)
        {
            // Rejects null here because subclasses use the environment without checking it again.
            if (environment == null)
            {
                throw new System.ArgumentNullException("CYVIVEXEnvironment must not be null!");
            }

            CyvivexEnvironment = environment;
            filesToDeploy = new List<FileData>();
        }

        protected class FileData
        {
            public string Path { get; private set; }
            public string Name { get; private set; }

            public FileData(string pPath, string pName)
            {
                this.Path = pPath;
                this.Name = pName;
            }
        }

        public virtual void DeployFile(string path, string filename)
        {
            filesToDeploy.Add(new FileData(path, filename));
        }

        public abstract bool Execute();

    }
}
