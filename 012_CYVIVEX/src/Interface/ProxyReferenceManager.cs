/*
 * Links a proxy's reference properties to the proxies named by their external primary keys,
 * separately for the import and the export direction. ProcessReferences takes the reference
 * entries from the proxy's MetaProxy and runs ProcessReference for each direction whose update is
 * allowed. A reference that is already saved and resolvable is left alone. Otherwise the target is
 * looked up in the cache, then matched against the proxy itself, then loaded through the proxy
 * manager, and as a last step a new target proxy is created. New targets are cached by their key
 * set in the single instance from Instance() and are dropped from the cache when disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
    /// <summary>
    /// Singleton.
    /// </summary>
    public class ProxyReferenceManager : IProxyReferenceManager
    {
        /// <summary>
        /// Cache key over a set of external primary keys, built so that the order of the keys does
        /// not matter.
        /// </summary>
        private class ExternKeyCacheItem : IEquatable<ExternKeyCacheItem>
        {
            /// <summary>
            /// Holds the key array passed in; GetHashCode and Equals both work on it.
            /// </summary>
            private IExternalPrimaryKey[] Keys;

            public ExternKeyCacheItem(IExternalPrimaryKey[] keys)
            {
                Keys = keys;
            }

            /// <summary>
            /// The hash comes from the per-key hashes, sorted; for example, keys [A, B] and [B, A]
            /// give the same sorted list and the same hash.
            /// </summary>
            public override int GetHashCode()
            {
                List<int> integers = new List<int>();

                foreach (IExternalPrimaryKey item in Keys)
                {
                    integers.Add(item.GetHashCode());
                }

                integers.Sort();

                return CYVIVEX.Utility.ValueCompareUtility.GetHashCode(integers.ToArray()); 
            }

            public override bool Equals(object obj)
            {
                if (obj is ExternKeyCacheItem)
                    return Equals((ExternKeyCacheItem)obj);

                return false;
            }

            /// <summary>
            /// True when every key of the other item is found in this item's Keys, using Contains
            /// and the keys' own equality; null gives false.
            /// </summary>
            public bool Equals(ExternKeyCacheItem obj)
            {
                if (obj != null)
                {
                    foreach (var item in obj.Keys)
                    {
                        if (!Keys.Contains(item))
                        {
                            return false;
                        }
                    }

                    return true;
                }

                return false;
            }
        }

        static ProxyReferenceManager m_instance;
        /// <summary>
        /// Maps key sets to proxies created in advance, so that later references with the same keys
        /// reuse the same proxy; additions and removals run under cacheLock.
        /// </summary>
        Dictionary<ExternKeyCacheItem, Proxy> m_createdProxiesCache = new Dictionary<ExternKeyCacheItem, Proxy>();
        private object cacheLock = new object();

        private ProxyReferenceManager()
        {
        }

        /// <summary>
        /// Creates the single instance on first use and returns the same object after that.
        /// </summary>
        public static ProxyReferenceManager Instance()
        {
            if (m_instance == null)
            {
                m_instance = new ProxyReferenceManager();
            }

            return m_instance;
        }

        /// <summary>
        /// Detaches the disposal handlers of cached proxies and drops the instance, so the next
        /// Instance() call starts with an empty cache.
        /// </summary>
        public static void Terminate()
        {
            if (m_instance != null)
            {
                m_instance.ClearProxyCache();
            }

            m_instance = null;
        }

        /// <summary>
        /// Unhooks each handler before the cache is released, so disposing a formerly cached proxy
        /// no longer calls back into this manager.
        /// </summary>
        private void ClearProxyCache()
        {
            lock (cacheLock)
            {
                foreach (var item in m_createdProxiesCache)
                {
                    //Detach disposed event.
                    item.Value.Disposed -= CachedItem_Disposed;
                }

                m_createdProxiesCache = null;
            }
        }

        private static int CalcHash(List<IExternalPrimaryKey> pks)
        {
            if (pks != null)
            {
                string _hashString = "";
                foreach (var item in pks)
                {
                    _hashString += string.Format("{0}_{1}", item.Name, item.Value ?? "null");
                }

                return _hashString.GetHashCode();
            }

            return 0;
        }

        public void ProcessReferences(Proxy proxy)
        {
            if (proxy == null)
            {
                throw new ArgumentNullException("Proxy must not be null!");
            }

            // Proxies whose MetaClass is not a MetaProxy have no import information, and nothing
            // is done for them.
            MetaProxy _mp = proxy.MetaClass as MetaProxy;
            if (_mp != null)
            {
                List<ProxyPropertyImportInformation> _propInfos = _mp.FullProxyImportInformation(true, true);
                if (_propInfos != null)
                {
                    foreach (ProxyPropertyImportInformation item in _propInfos)
                    {
                        // Only entries imported as references are processed; for each one the
                        // import direction (true) is handled before the export direction (false).
                        if (item.ImportAsReference)
                        {
                            if (item.UpdateAllowed(true))
                            {
                                ProcessReference(proxy, item, true);
                            }

                            if (item.UpdateAllowed(false))
                            {
                                ProcessReference(proxy, item, false);
                            }
                        }                        
                    }
                }
            }
        }

        private void ProcessReference(Proxy proxy, ProxyPropertyImportInformation item, bool directionImport )
        {
            // The primary keys are gathered first; if the list is empty, the reference is cleared
            // further down.
            List<IExternalPrimaryKey> pks = proxy.GetPrimaryKeysForReference(item, directionImport);

            //collect cached proxy
            Proxy _referencedProxy = null;
            DateTime? _referenceDate;
            // IsSaved is true when the reference property is missing or saved; only then, and only
            // if the referenced proxy can be read, is the method left without change.
            if (IsSaved(proxy, item.MetaProperty.Name, directionImport) && proxy.TryGetReferencedProxy(item.MetaProperty.Name, directionImport, out _referencedProxy, out _referenceDate, false))
            {
                //do nothing. reference is set.
                return;
            }

            // With no keys there is nothing to resolve, so the reference is set to null.
            if (pks.Count > 0)
            {
                // A proxy created here is added to the unsaved children, so saving the referencing
                // proxy also saves the new target.
                if (!TryFindReferencedProxy(proxy, item, pks, out _referencedProxy))
                {
                    //new target proxy
                    _referencedProxy= CreateTargetProxyInAdvance(proxy, item, pks);

                    //save proxies recursive!
                    proxy.AddToUnsavedChildren(_referencedProxy);
                }
            }
            else
            {
                _referencedProxy = null;
            }

            proxy.TrySetReferencedProxy(item.MetaProperty.Name, directionImport, _referencedProxy);
        }

        /// <summary>
        /// Builds the direction-specific property name and treats a missing property the same as a
        /// saved one.
        /// </summary>
        private bool IsSaved(Proxy proxy, string propertyName, bool directionImport)
        {
            string name = ProxyPropertyDescriptor.AssemblePropertyName(propertyName, directionImport, false);
            BaseProperty tmpPorperty;
            if (!proxy.TryGetProperty(name, out tmpPorperty) || tmpPorperty.IsSaved())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tries three sources in turn: the cache of proxies created in advance, the referencing
        /// proxy itself, and a load of the reference's target MetaProxy through the proxy manager.
        /// </summary>
        private bool TryFindReferencedProxy(Proxy proxy, ProxyPropertyImportInformation refInfo, List<IExternalPrimaryKey> keys, out Proxy target)
        {
            target = null;

            ExternKeyCacheItem _cacheItem = new ExternKeyCacheItem(keys.ToArray());

            //scenario 1: pk values already in cache
            if (m_createdProxiesCache.TryGetValue(_cacheItem, out target))
            {
                return true;
            }
            else
            {
                var myPks = proxy.ExternalPrimaryKeys();
                if (myPks != null)
                {
                    if(myPks.Count() > 0)
                    {
                        ExternKeyCacheItem myPkItem = new ExternKeyCacheItem(myPks.ToArray());
                        // Handles a self-reference; for example, a proxy with key ID=5 whose
                        // reference keys are also ID=5 becomes its own target, and no new proxy is
                        // created.
                        if (myPkItem.Equals(_cacheItem))
                        {
                            target = proxy;
                            return true;
                        }
                    }
                }
            }

            //scenario 2: pk values already exist
            Reference mref = refInfo.MetaProperty.MetaReference;
            if (mref != null && mref.TargetMetaClass != null)
            {
                var mp = mref.TargetMetaClass as MetaProxy;
                if (mp != null)
                {
                    // When the load returns several proxies, the first one is used.
                    if (proxy.Environment.GetProxyManager().TryLoadProxyExt(mp, keys.ToArray(), false, false, out List<Proxy> ai))
                    {
                        if (ai.Count > 0)
                        {
                            target = ai[0];
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Creates a new instance of the reference's target MetaProxy and gives it the keys. It is
        /// cached under those keys unless an equal key set is already cached, so the next lookup
        /// finds it in the first step of TryFindReferencedProxy.
        /// </summary>
        protected Proxy CreateTargetProxyInAdvance(Proxy proxy, ProxyPropertyImportInformation refInfo, List<IExternalPrimaryKey> keys)
        {
            Proxy tmpProxy = null;

            Reference mref = refInfo.MetaProperty.MetaReference;
            MetaProxy mp = mref.TargetMetaClass as MetaProxy;
            if (mref != null && mp != null)
            {
                tmpProxy = mp.CreateNewInstance(null, true) as Proxy;
                
                if(tmpProxy != null)
                    tmpProxy.SetPrimaryKeys(keys);
            }

            //Chache created proxy to avoid doublicates
            lock (cacheLock)
            {
                // Equality of the key set decides duplicates, so an existing entry for the same
                // keys is kept and the new proxy is not cached or hooked.
                ExternKeyCacheItem hashItem = new ExternKeyCacheItem(keys.ToArray());
                if (!m_createdProxiesCache.ContainsKey(hashItem))
                {
                    //If item is disposed, remove from cache
                    tmpProxy.Disposed += CachedItem_Disposed;
                    m_createdProxiesCache.Add(hashItem, tmpProxy);
                }
            }

            return tmpProxy;
        }

        /// <summary>
        /// Finds the first cache entry whose value equals the disposed object and removes it under
        /// the lock.
        /// </summary>
        private void CachedItem_Disposed(Kernel.BaseClass sender)
        {
            lock (cacheLock)
            {
                ExternKeyCacheItem itemForDeletion = null;
                foreach (var item in m_createdProxiesCache)
                {
                    if(item.Value.Equals(sender))
                    {
                        itemForDeletion = item.Key;
                        break;
                    }
                }

                if(itemForDeletion != null)
                {
                    m_createdProxiesCache.Remove(itemForDeletion);
                }
            }
        }

        /// <summary>
        /// Only a proxy without a Target is resolved; returns true when the proxy manager finds a
        /// target and it is assigned, and false otherwise.
        /// </summary>
        public virtual bool TrySetTarget(Proxy proxy)
        {
            if (proxy == null)
            {
                throw new ArgumentNullException("Proxy must not be null!");
            }

            BaseClass tmpTarget = null;

            if (proxy.Target == null && proxy.Environment.GetProxyManager().TryFindProxyTarget(proxy, out tmpTarget))
            {
                proxy.Target = tmpTarget;
                return true;
            }

            return false;
        }
    }
}
