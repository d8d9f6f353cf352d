/*
 * Name, full path, content type and creation time of a file.
 */
using System;

namespace CYVIVEX.Interface
{
    public struct FileDetails 
    {
        public string FileName;
        public string FullPath;
        public string ContentType;
        public DateTime CreationTime;
    }
}
