using System;
using System.IO;
using System.IO.Compression;

namespace com.evrerel.Utilities
{
    /// <summary>
    /// A zip archive written onto a stream: entries are added by name and filled through their own stream. The
    /// archive is complete once it is disposed; the target stream stays open. Hands on to System.IO.Compression.
    /// </summary>
    public class ZipArchive : IDisposable
    {
        private readonly System.IO.Compression.ZipArchive m_archive;

        private ZipArchive(Stream stream)
        {
            m_archive = new System.IO.Compression.ZipArchive(stream, ZipArchiveMode.Create, true);
        }

        public static ZipArchive OpenOnStream(Stream stream)
        {
            return new ZipArchive(stream);
        }

        public ZipFileInfo AddFile(string name)
        {
            return new ZipFileInfo(m_archive.CreateEntry(name));
        }

        public void Dispose()
        {
            m_archive.Dispose();
        }
    }

    /// <summary>
    /// An entry of a <see cref="ZipArchive"/>; its stream takes the entry's content.
    /// </summary>
    public class ZipFileInfo
    {
        private readonly ZipArchiveEntry m_entry;

        internal ZipFileInfo(ZipArchiveEntry entry)
        {
            m_entry = entry;
        }

        public Stream GetStream(FileMode mode, FileAccess access)
        {
            return m_entry.Open();
        }
    }
}
