/*
 * A proxy for an external document file, exposing the import values that describe the file and
 * integer hashes for its imported and exported copies. Path helpers combine those hashes with the
 * proxy's ID and content type to name temporary copies. The static helpers write a stream to a
 * path and compute an integer hash of a stream.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Content;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

namespace CYVIVEX.Interface
{
    public class DocumentProxy : Proxy
    {
        /// <summary>
        /// Fixed identifier of the document-proxy meta class; SystemMetaClass looks it up and
        /// IsSystemMetaClass compares against it.
        /// </summary>
        public static Guid MC_UID = new Guid("58c1a444-3867-41e7-84a2-bd655fb04755");

        /// <summary>
        /// Null for a null environment, or when the class found under MC_UID is not a MetaProxy.
        /// </summary>
        public static MetaProxy SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
            {
                return environment.CYVIVEXDataFactory().MetaClass(MC_UID) as MetaProxy;
            }
            return null;
        }

        public static bool IsSystemMetaClass(MetaClass mc)
        {
            if (mc != null)
            {
                return mc.UID.Equals(MC_UID);
            }
            return false;
        }

        /// <summary>
        /// Stored as the KEY import value, the name BatchDocumentProxyCreator uses for a file's
        /// full path. The import timestamp is ignored, and null is read when the value is missing.
        /// </summary>
        public virtual String Key
        {
            get 
            {
                if(this.TryGetImportValue("KEY", out String val, out DateTime? time))
                {
                    return val;
                }
                return null;
            }
            set
            {
                this.TrySetImportValue("KEY", value, null);
            }
        }

        public virtual String ExternalDocFileName
        {
            get
            {
                String val;
                DateTime? time;
                if (this.TryGetImportValue("FILE_NAME", out val, out time))
                {
                    return val;
                }
                return null;
            }
            set
            {
                this.TrySetImportValue("FILE_NAME", value, null);
            }
        }


        public virtual String ExternalDocFullPath
        {
            get
            {
                if (this.TryGetImportValue("FILEPATH", out String val, out DateTime? time))
                {
                    return val;
                }
                return null;
            }
            set
            {
                this.TrySetImportValue("FILEPATH", value, null);
            }
        }

        /// <summary>
        /// Reads default(DateTime), which is DateTime.MinValue, when no creation time was imported.
        /// </summary>
        public virtual DateTime ExternalDocCreationTime 
        {
            get
            {
                if (this.TryGetImportValue("FILE_CREATION_TIME", out DateTime val, out DateTime? time))
                {
                    return val;
                }
                return default(DateTime);
            }
            set
            {
                this.TrySetImportValue("FILE_CREATION_TIME", value, null);
            }
        }

        public virtual String ExternalDocContentType
        {
            get
            {
                if (this.TryGetImportValue("CONTENT_TYPE", out String val, out DateTime? time))
                {
                    return val;
                }
                return null;
            }
            set
            {
                this.TrySetImportValue("CONTENT_TYPE", value, null);
            }
        }

        /// <summary>
        /// Both hash properties read 0 when absent, and their setters ignore whether the write
        /// succeeded.
        /// </summary>
        public virtual int ImportFileHashcode 
        {
            get
            {
                if (this.TryGetPropertyValue<int>("IMPORT_FILE_HASH", out int val))
                {
                    return val;
                }
                return 0;
            }
            set 
            {
                this.TrySetPropertyValue("IMPORT_FILE_HASH", value);
            }
        }

        public virtual int ExportFileHashcode
        {
            get
            {
                if (this.TryGetPropertyValue<int>("EXPORT_FILE_HASH", out int val))
                {
                    return val;
                }
                return 0;
            }
            set
            {
                this.TrySetPropertyValue("EXPORT_FILE_HASH", value);
            }
        }

        /// <summary>
        /// Returns the KEY import value as the document path.
        /// </summary>
        public virtual String GetPath()
        {
            return this.Key;
        }

        /// <summary>
        /// Concatenates the temp import folder, hash, underscore, ID and content type with no
        /// separator added. For example, hash 17 and ID 5 give the folder followed by 17_5 and then
        /// the content type, so the folder path must end with its own separator.
        /// </summary>
        public virtual String GetPathToImportCopy()
        {
            return String.Format("{0}{1}_{2}{3}", Environment.FileSystem.TempImportPath, this.ImportFileHashcode, this.ID, ExternalDocContentType);
        }

        public virtual String GetPathToExportCopy()
        {
            return String.Format("{0}{1}_{2}{3}", Environment.FileSystem.TempExportPath, this.ExportFileHashcode, this.ID, ExternalDocContentType);
        }

        /// <summary>
        /// Rewinds the source first, so the stream must be seekable and is always copied from its
        /// beginning, whatever its current position.
        /// </summary>
        public static void CopyStream(Stream stream, String destPath)
        {
            stream.Position = 0;
            //delete destination(!) because copiing to existing files have been failed
            using (FileStream fileStream = new FileStream(destPath, FileMode.Create, FileAccess.Write))
            {
                stream.CopyTo(fileStream);
            }
        }

        /// <summary>
        /// Hashes the whole stream from its start and keeps only the first four bytes of the
        /// 16-byte MD5 digest as an int, read in machine byte order, so different files can share a
        /// value.
        /// </summary>
        public static int GetFileHashcode(Stream fileStream)
        {
            using (MD5 md5 = MD5.Create())
            {
                fileStream.Position = 0;
                return BitConverter.ToInt32(md5.ComputeHash(fileStream), 0);
            }
        }
    }
}
