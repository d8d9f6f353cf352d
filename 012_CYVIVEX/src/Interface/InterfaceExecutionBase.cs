/*
 * Common base for interface executors, holding the environment, the target meta proxies and the
 * proxies to process. Assigning TargetMetaProxies replaces the target list and at once reloads
 * Proxies by asking the subclass's scanner for each meta proxy. Execute then works on whatever
 * that assignment loaded, so targets must be set before Execute runs.
 */
using System.Collections.Generic;
using CYVIVEX.Interface.Scanner;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
    public abstract class InterfaceExecutionBase
        : IInterfaceExecutor
    {
        #region Property members
        
        public CYVIVEXEnvironment Environment { get; set; }

        #endregion

        #region Construction

        public InterfaceExecutionBase(CYVIVEXEnvironment environment)
        {
            this.Environment = environment;
        }

        #endregion

        #region Data

        /// <summary>
        /// Filled by LoadTargetProxies and read by the subclasses' Execute.
        /// </summary>
        protected CYVIVEXClassList<Proxy> Proxies = new CYVIVEXClassList<Proxy>();

        protected CYVIVEXClassList<MetaProxy> mTargetMetaProxies = new CYVIVEXClassList<MetaProxy>();

        #endregion

        #region Methods

        protected virtual ProxyManager CreateProxyManagerInstance()
        {
            return Environment.GetProxyManager();
        }

        protected virtual void AddProxies(IEnumerable<Proxy> proxies)
        {
            if (proxies != null)
            {
                Proxies.AddRangeUnique(proxies);
            }
        }

        #endregion
        
        /// <summary>
        /// Clears the previous proxies first, so each reload holds only proxies found for the
        /// current targets; a meta proxy whose scanner is null adds nothing.
        /// </summary>
        protected virtual void LoadTargetProxies()
        {
            Proxies.Clear();

            foreach (var metaProxy in this.TargetMetaProxies)
            {
                var proxyScanner = GetProxyScannerInstance(metaProxy);
                if (proxyScanner != null)
                {
                    AddProxies(proxyScanner.Scan());
                }
            }


        }

        #region IInterfaceExecutor member

        /// <summary>
        /// The getter returns a new List copy, so changing it does not change the stored targets;
        /// assigning null clears the targets and still triggers a reload.
        /// </summary>
        public virtual IEnumerable<MetaProxy> TargetMetaProxies
        {
            get
            {
                var result = new List<MetaProxy>();
                result.AddRange(this.mTargetMetaProxies);
                return result;
            }

            set
            {
                this.mTargetMetaProxies = new CYVIVEXClassList<MetaProxy>();

                if (value != null)
                {
                    this.mTargetMetaProxies.AddRange(value);
                }

                LoadTargetProxies();
            }
        }

        protected abstract IProxyScanner GetProxyScannerInstance(MetaProxy metaProxy);

        public abstract IList<ProxyUpdateInformationBase> Execute();

        #endregion
    }
}
