/*
 * Exports CYVIVEX data to proxies queued with export status QueuedForExport, handing the whole
 * update to the environment's ProxyManager and returning its results as the common base type.
 */
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Interface.Scanner;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
    internal class ExportExecutor: InterfaceExecutionBase
    {
        public ExportExecutor(CYVIVEXEnvironment environment): base(environment)
        {
        }

        #region IInterfaceExecutor members

        public override IList<ProxyUpdateInformationBase> Execute()
        {
            var exportResults = CreateProxyManagerInstance().UpdateCyvivexToProxy(Proxies);

            return exportResults.Cast<ProxyUpdateInformationBase>().ToList();
        }

        #endregion

        protected override IProxyScanner GetProxyScannerInstance(MetaProxy metaProxy)
        {
            return new ProxyByExportStatusScanner(metaProxy, ProxyExportStatus.QueuedForExport);
        }
    }
}
