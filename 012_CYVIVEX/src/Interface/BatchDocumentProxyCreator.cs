/*
 * Creates or finds one document proxy per file in a folder and queues each one for import from the
 * external file.
 */
using System;
using System.IO;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
    public class BatchDocumentProxyCreator
    {
        /// <summary>
        /// Default overload: every file directly in the folder, without subfolders.
        /// </summary>
        public virtual CYVIVEXClassList<DocumentProxy> CreateProxies(String folderPath, MetaProxy proxyMetaClass)
        {
            return this.CreateProxies(folderPath, proxyMetaClass, "*", SearchOption.TopDirectoryOnly);
        }

        public virtual CYVIVEXClassList<DocumentProxy> CreateProxies(String folderPath, MetaProxy proxyMetaClass, String searchPattern, SearchOption searchOption)
        {
            CYVIVEXClassList<DocumentProxy> result = new CYVIVEXClassList<DocumentProxy>();

            // GetFiles throws when the folder does not exist, so no proxies are created in that
            // case.
            DirectoryInfo folder = new DirectoryInfo(folderPath);
            foreach (FileInfo fileInfo in folder.GetFiles(searchPattern, searchOption))
            {
                // The file's full path becomes the external key under the name KEY, the same name
                // DocumentProxy.Key reads.
                ExternalPrimaryKey<String> externalKey = new ExternalPrimaryKey<string>("KEY", fileInfo.FullName);
                Proxy proxy = proxyMetaClass.Environment.GetProxyManager().FindOrPrepareProxy(proxyMetaClass, new IExternalPrimaryKey[] { externalKey });

                // Proxies that are null or not DocumentProxy are skipped; each document proxy is
                // marked as queued for reading from the external source and saved before it is
                // returned.
                if (proxy != null)
                {
                    if (proxy is DocumentProxy)
                    {
                        DocumentProxy docProxy = (DocumentProxy)proxy;
                        docProxy.ImportStatus = ProxyImportStatus.QueuedForReadFromExternal;
                        docProxy.Save();
                        result.Add(docProxy);
                    }
                }
            }

            return result;
        }
    }
}
