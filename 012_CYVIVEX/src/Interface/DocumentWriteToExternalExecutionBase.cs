/*
 * Exports the stored export copies of document proxies to an external target. The scanner selects
 * proxies with export status QueuedForExternalProcessing. Execute loads each DocumentProxy's
 * export copy into a memory stream through GetExportFileStream and hands it to the subclass's
 * ExportStream. It then records Completed or Error and adds one ProxyExportInformation per proxy.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using CYVIVEX.Interface.Scanner;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
    public abstract class DocumentWriteToExternalExecutionBase : InterfaceExecutionBase
    {
        #region Abstracts

        public abstract void ExportStream(Stream stream, DocumentProxy proxy);

        #endregion

        protected DocumentWriteToExternalExecutionBase(CYVIVEXEnvironment environment) : base(environment)
        {
        }

        #region Methods

        public override IList<ProxyUpdateInformationBase> Execute()
        {
            IList<ProxyUpdateInformationBase> results = new List<ProxyUpdateInformationBase>();

            foreach (var proxy in Proxies.OfType<DocumentProxy>())
            {
                var success = false;
                var errorCode = ProxyUpdateErrorCode.NoError;

                try
                {
                    // Any exception from reading the export copy or from ExportStream is caught
                    // for this proxy alone, so one failure does not stop the remaining proxies.
                    this.ExportStream(this.GetExportFileStream(proxy), proxy);

                    proxy.ExportStatus = ProxyExportStatus.Completed;
                    success = true;
                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(6205,
                                  this,
                                  ex);

                    proxy.ExportStatus = ProxyExportStatus.Error;
                    errorCode = ProxyUpdateErrorCode.WriteToExternalFailed;
                }

                results.Add(new ProxyExportInformation(proxy)
                {
                    Successfull = success,
                    Status = proxy.ExportStatus,
                    ErrorCode = errorCode
                });
            }

            return results;
        }

        #endregion

        protected override IProxyScanner GetProxyScannerInstance(MetaProxy metaProxy)
        {
            return new ProxyByExportStatusScanner(metaProxy, ProxyExportStatus.QueuedForExternalProcessing);
        }

        /// <summary>
        /// Reads the whole export copy into memory and closes the file before returning; a missing
        /// file throws, and Execute records that as a failed export.
        /// </summary>
        public virtual Stream GetExportFileStream(DocumentProxy proxy)
        {
            Stream fileStream = new MemoryStream();

            using (var sourceStream = File.OpenRead(proxy.GetPathToExportCopy()))
            {
                sourceStream.CopyTo(fileStream);
            }

            return fileStream;
        }
    }
}
