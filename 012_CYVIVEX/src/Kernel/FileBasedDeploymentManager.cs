/*
 * Deploys registered files to the server one at a time through the environment's file system.
 */
namespace CYVIVEX.Kernel
{
    public class FileBasedDeploymentManager : AbstractDeploymentManager
    {
        public FileBasedDeploymentManager(CYVIVEXEnvironment environment)
            : base(environment)
        {
        }

        public override bool Execute()
        {
            bool returnValue = true;
            foreach (var file in FilesToDeploy)
            {
                bool currentResult = CyvivexEnvironment.FileSystem.DeployAssemblyOnServer(file.Path, file.Name);
                // All files are attempted even after a failure; the result is true only if every
                // call succeeded.
                returnValue &= currentResult;
            }

            return returnValue;
        }
    }
}
