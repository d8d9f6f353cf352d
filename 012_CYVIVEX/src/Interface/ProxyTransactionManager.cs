/*
 * Tracks, by UID, the proxies registered for one MetaProxy and reports both the registered proxies
 * and the instances of that MetaProxy that were not registered. The dictionary is read and written
 * only inside lockObj.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
    internal class ProxyTransactionManager : IProxyTransactionManager
    {
        public MetaProxy MetaProxy { get; set; }

        private Dictionary<Guid, Proxy> m_registeredProxies;
        private object lockObj = new object();

        public ProxyTransactionManager(MetaProxy metaProxy)
        {
            if (metaProxy == null)
            {
                throw new ArgumentNullException("MetaProxy must not be null!");
            }

            this.MetaProxy = metaProxy;

            lock (lockObj)
            {
                m_registeredProxies = new Dictionary<Guid, Proxy>();
            }
        }

        public void RegisterProxy(Proxy proxy)
        {
            if (proxy != null)
            {
                lock (lockObj)
                {
                    // A duplicate UID is ignored, so the proxy registered first stays in place.
                    if (!m_registeredProxies.ContainsKey(proxy.UID))
                    {
                        m_registeredProxies.Add(proxy.UID, proxy);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can iterate it without holding the lock.
        /// </summary>
        public CYVIVEXClassList<Proxy> RegisteredProxies()
        {
            CYVIVEXClassList<Proxy> list = new CYVIVEXClassList<Proxy>();

            lock (lockObj)
            {
                list.AddRange(m_registeredProxies.Values);
            }

            return list;
        }

        public CYVIVEXClassList<Proxy> UnRegisteredProxies()
        {
            CYVIVEXClassList<Proxy> list = new CYVIVEXClassList<Proxy>();

            lock (lockObj)
            {
                // Only instances that are Proxy objects are considered; each one whose UID is not
                // registered is returned.
                var allInstances = MetaProxy.AllInstances();

                foreach (Proxy item in allInstances.OfType<Proxy>())
                {
                    if (!m_registeredProxies.ContainsKey(item.UID))
                    {
                        list.Add(item);
                    }
                }
            }

            return list;
        }
    }
}
