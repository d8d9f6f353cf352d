using System.IO;
using System.Web;
using System.Web.Hosting;

namespace CYVIVEX.WebClient.Host
{
    /// <summary>
    /// The site's files by their virtual path, read straight from the site's folder. Mono's default provider maps paths
    /// through the current request, which an async action's continuation no longer has, so MVC found no views there.
    /// </summary>
    public class SiteFiles : VirtualPathProvider
    {
        private static string PhysicalPath(string virtualPath)
        {
            string relative = VirtualPathUtility.ToAppRelative(virtualPath).TrimStart('~').TrimStart('/');
            return Path.Combine(HttpRuntime.AppDomainAppPath, relative.Replace('/', Path.DirectorySeparatorChar));
        }

        public override bool FileExists(string virtualPath)
        {
            return File.Exists(PhysicalPath(virtualPath)) || Previous.FileExists(virtualPath);
        }

        public override bool DirectoryExists(string virtualDir)
        {
            return Directory.Exists(PhysicalPath(virtualDir)) || Previous.DirectoryExists(virtualDir);
        }

        public override VirtualFile GetFile(string virtualPath)
        {
            string path = PhysicalPath(virtualPath);
            return File.Exists(path) ? new SiteFile(virtualPath, path) : Previous.GetFile(virtualPath);
        }

        private class SiteFile : VirtualFile
        {
            private readonly string m_path;

            public SiteFile(string virtualPath, string path) : base(virtualPath)
            {
                m_path = path;
            }

            public override Stream Open()
            {
                return File.OpenRead(m_path);
            }
        }
    }
}
