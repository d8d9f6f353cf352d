/*
 * Imports proxies queued with import status QueuedForImport into CYVIVEX through the environment's
 * ProxyManager.
 */
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Interface.Scanner;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
    internal class ImportExecutor: InterfaceExecutionBase
    {
        public ImportExecutor(CYVIVEXEnvironment environment): base(environment)
        {
        }

        #region IInterfaceExecutor members

        /// <summary>
        /// The results are turned into a list before UpdateTargetReferences runs, so an override
        /// sees every import outcome; the base hook does nothing.
        /// </summary>
        public override IList<ProxyUpdateInformationBase> Execute()
        {
            var importResults = CreateProxyManagerInstance().UpdateProxyToCyvivex(Proxies).Cast<ProxyUpdateInformationBase>().ToList();

            UpdateTargetReferences(importResults);

            return importResults;
        }

        #endregion

        protected override IProxyScanner GetProxyScannerInstance(MetaProxy metaProxy)
        {
            return new ProxyByImportStatusScanner(metaProxy, ProxyImportStatus.QueuedForImport);
        }

        protected virtual void UpdateTargetReferences(IList<ProxyUpdateInformationBase> updateResult)
        {
        }
    }
}
