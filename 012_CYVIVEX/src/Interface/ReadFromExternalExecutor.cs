/*
 * Base for executors that read external data through their own ReadFromExternal instead of scanned
 * proxies. Execute calls the subclass's ReadFromExternal, then passes the same results to
 * UpdateReferencesBetweenProxies, a hook that does nothing unless overridden.
 */
using System.Collections.Generic;
using CYVIVEX.Interface.Scanner;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
    public abstract class ReadFromExternalExecutor : InterfaceExecutionBase
    {
        #region Constructor

        public ReadFromExternalExecutor(CYVIVEXEnvironment environment) : base(environment)
        {
        }

        #endregion

        #region IInterfaceExecutor member

        public override IList<ProxyUpdateInformationBase> Execute()
        {
            var result = ReadFromExternal();
            UpdateReferencesBetweenProxies(result);
            return result;
        }

        protected abstract IList<ProxyUpdateInformationBase> ReadFromExternal();

        protected virtual void UpdateReferencesBetweenProxies(IList<ProxyUpdateInformationBase> readResult)
        {
        }

        #endregion

        /// <summary>
        /// No scanner is used, so setting TargetMetaProxies leaves Proxies empty.
        /// </summary>
        protected override IProxyScanner GetProxyScannerInstance(MetaProxy metaProxy)
        {
            return null;
        }


    }
}
