/*
 * Queues for reimport the proxies that refer to a given reset proxy. For each target meta proxy it
 * looks in the import information for properties whose reference target class the reset proxy's
 * meta class derives from. It loads the proxies referencing the reset proxy through the
 * ProxyManager and marks those with a target as QueuedForImport. Execute then imports them into
 * CYVIVEX.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Interface.Scanner;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
    internal class ProcessResetProxyExecutor : InterfaceExecutionBase
    {
        public const string RESET_PROXY_KEY = "rst_prxy";

        protected Proxy ResetProxy { get; private set; }

        #region Constructor

        /// <summary>
        /// The reset proxy is required because every reload compares its meta class against the
        /// reference targets.
        /// </summary>
        public ProcessResetProxyExecutor(CYVIVEXEnvironment environment, Proxy proxy) : base(environment)
        {
            ResetProxy = proxy ?? throw new ArgumentNullException("proxy");
        }
        #endregion

        /// <summary>
        /// Replaces the base class's scanner-based loading, since GetProxyScannerInstance returns
        /// null here.
        /// </summary>
        protected override void LoadTargetProxies()
        {
            Proxies.Clear();
            var proxyManager = CreateProxyManagerInstance();

            foreach (var metaProxy in TargetMetaProxies)
            {
                var fullMetaProxyImportInformation = metaProxy.FullProxyImportInformation(false, true);

                foreach (var meta in fullMetaProxyImportInformation)
                {
                    if ((meta.MetaProperty.MetaReference != null) &&
                        (ResetProxy.MetaClass.IsDerivateOf(meta.MetaProperty.MetaReference.TargetMetaClass)))
                    {
                        // Runs once for each matching reference property of this meta proxy.
                        var loadedReferencingProxies = proxyManager.LoadReferencingProxies(metaProxy, ResetProxy, true);

                        //Mark for reimport
                        foreach (var loadedReferencingProxy in loadedReferencingProxies)
                        {
                            // Only proxies with a target are requeued; the others keep their
                            // status and are not processed.
                            if (loadedReferencingProxy.Target != null)
                            {
                                loadedReferencingProxy.ImportStatus = ProxyImportStatus.QueuedForImport;
                                Proxies.AddUnique(loadedReferencingProxy);
                            }
                        }
                    }
                }
            }
        }

        #region IInterfaceExecutor members

        public override IList<ProxyUpdateInformationBase> Execute()
        {
            List<ProxyUpdateInformationBase> result = new List<ProxyUpdateInformationBase>();
            result.AddRange(CreateProxyManagerInstance().UpdateProxyToCyvivex(this.Proxies));
            return result;
        }

        #endregion

        protected override IProxyScanner GetProxyScannerInstance(MetaProxy metaProxy)
        {
            return null;
        }
    }
}
