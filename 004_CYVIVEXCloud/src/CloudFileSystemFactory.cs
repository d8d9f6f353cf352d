/*
 * Cloud file system factory whose constructor only stores the given environment on the inherited
 * CyvivexEnvironment property.
 */
using CYVIVEX.Cloud;
using CYVIVEX.Kernel;

namespace CYVIVEX.Cloud
{
    public class CloudFileSystemFactory : FileSystemFactory, IFileSystemFactory
    {
        public CloudFileSystemFactory(ref CYVIVEXEnvironment cyvivexEnvironment)
        {
            CyvivexEnvironment = cyvivexEnvironment;
        }
    }

}
