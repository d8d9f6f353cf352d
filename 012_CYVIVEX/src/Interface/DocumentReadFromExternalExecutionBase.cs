/*
 * Reads document files from an external source into import copies, one per queued document proxy.
 * Subclasses supply the content stream and the file metadata. The scanner selects proxies whose
 * import status is QueuedForReadFromExternal, and Execute walks the DocumentProxy instances among
 * them. ReadFromExternal stores the file details, compares a content hash and copies the stream
 * only when that hash has changed. Each proxy ends with import status QueuedForImport on success
 * or Error otherwise, and ImportExecutor scans for exactly the QueuedForImport status.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using CYVIVEX.Interface.Scanner;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
    public abstract class DocumentReadFromExternalExecutionBase : InterfaceExecutionBase
    {
        #region Abstracts

        /// <summary>
        /// Returns the document content for the proxy; a null result is logged as a warning and
        /// marks the proxy as failed instead of throwing.
        /// </summary>
        public abstract Stream GetFilestream(DocumentProxy proxy);
        /// <summary>
        /// Returning false makes WriteFileDetailsToProxy leave the proxy's external document fields
        /// as they were.
        /// </summary>
        public abstract bool TryGetFileDetails(DocumentProxy proxy, out FileDetails details);

        #endregion
        
        protected DocumentReadFromExternalExecutionBase(CYVIVEXEnvironment environment) : base(environment)
        {
        }

        #region IInterfaceExecutor Member

        /// <summary>
        /// Produces one result per DocumentProxy; proxies of other types in Proxies are skipped and
        /// get no entry.
        /// </summary>
        public override IList<ProxyUpdateInformationBase> Execute()
        {
            IList<ProxyUpdateInformationBase> results = new List<ProxyUpdateInformationBase>();

            foreach (DocumentProxy proxy in Proxies.OfType<DocumentProxy>())
            {
                results.Add(ReadFromExternal(proxy));
            }

            return results;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns null only for a null proxy. An empty path, a null stream or any exception all
        /// give Successfull false, ImportStatus Error and error code SyncProxyAndTargetDataFailed;
        /// exceptions are logged and not rethrown.
        /// </summary>
        public virtual ProxyUpdateInformationBase ReadFromExternal(DocumentProxy proxy)
        {
            if (proxy != null)
            {
                var successfull = false;
                var errorCode = ProxyUpdateErrorCode.NoError;
                if (!string.IsNullOrEmpty(proxy.GetPath()))
                {
                    try
                    {
                        var fileStream = GetFilestream(proxy);
                        if (fileStream != null)
                        {
                            WriteFileDetailsToProxy(proxy);

                            // The hash decides whether the import copy must be rewritten: an
                            // unchanged file keeps its existing copy but still counts as success
                            // and is queued for import again.
                            int fileHashcode = DocumentProxy.GetFileHashcode(fileStream);
                            if (fileHashcode != proxy.ImportFileHashcode)
                            {
                                // Storing the new hash lets the next read skip the copy while the
                                // file stays unchanged.
                                proxy.ImportFileHashcode = fileHashcode;
                                DocumentProxy.CopyStream(fileStream, proxy.GetPathToImportCopy());
                            }

                            successfull = true;
                        }
                        else
                        {
                            CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 22045,
                                          this,
                                          "FileStream is null.");
                        }

                    }
                    catch (Exception ex)
                    {
                        CYVIVEXKernel.LogException(6202,
                                      this,
                                      ex);
                    }

                }
                else
                {
                    CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 22043,
                                  this,
                                  string.Format("KEY is null or empty for proxy with uid: {0}", proxy.UID));
                }

                if (successfull)
                {
                    proxy.ImportStatus = ProxyImportStatus.QueuedForImport;
                }
                else
                {
                    proxy.ImportStatus = ProxyImportStatus.Error;
                    errorCode = ProxyUpdateErrorCode.SyncProxyAndTargetDataFailed;
                }

                return new ProxyUpdateInformation(proxy)
                {
                    Successfull = successfull,
                    Status = proxy.ImportStatus,
                    ErrorCode = errorCode
                };
            }

            return null;
        }

        #endregion

        protected override IProxyScanner GetProxyScannerInstance(MetaProxy metaProxy)
        {
            // LoadTargetProxies collects only proxies waiting to be read from the external source.
            return new ProxyByImportStatusScanner(metaProxy, ProxyImportStatus.QueuedForReadFromExternal);
        }

        /// <summary>
        /// Copies name, full path, content type and creation time only when TryGetFileDetails
        /// succeeds; otherwise the previous values stay.
        /// </summary>
        public virtual void WriteFileDetailsToProxy(DocumentProxy proxy)
        {
            FileDetails details;
            if (TryGetFileDetails(proxy, out details))
            {
                proxy.ExternalDocFileName = details.FileName;
                proxy.ExternalDocFullPath = details.FullPath;
                proxy.ExternalDocContentType = details.ContentType;
                proxy.ExternalDocCreationTime = details.CreationTime;
            }
        }
    }
}
