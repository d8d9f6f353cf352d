/*
 * Builds the IFileSystem for an environment. The public constructor creates a FileSystem from the
 * data factory's file path and the data provider's database name, which immediately creates the
 * server folders. The FileSystem property can be replaced afterwards, and the protected
 * constructor leaves both members null for derived factories.
 */
using CYVIVEX.Injection;
using CYVIVEX.Kernel;

namespace CYVIVEX.Kernel
{
    public class FileSystemFactory : IFileSystemFactory
    {
        private CYVIVEXEnvironment m_cyvivexEnvironment = null;
        private IFileSystem m_FileSystem = null;

        public CYVIVEXEnvironment CyvivexEnvironment
        {
            get { return m_cyvivexEnvironment; }
            protected set { m_cyvivexEnvironment = value; }
        }

        public IFileSystem FileSystem
        {
            get { return m_FileSystem; }
            set { m_FileSystem = value; }
        }

        protected FileSystemFactory()
        { }

        public FileSystemFactory(ref CYVIVEXEnvironment cyvivexEnvironment)
        {
            m_cyvivexEnvironment = cyvivexEnvironment;
            this.FileSystem = new FileSystem(CyvivexEnvironment.CYVIVEXDataFactory().FilePath, CyvivexEnvironment.CYVIVEXDataFactory().DataProvider.DatabaseName);
        }
    }
}
