using System;
using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.Service
{
    /// <summary>
    /// Registry of the initialized services and the environment each one works with. A service counts as
    /// registered while its entry holds the environment it still uses and that environment is active.
    /// </summary>
    public static class ServiceEnvironment
    {
        private static readonly Dictionary<Guid, CYVIVEXServiceEnvironment> m_services = new Dictionary<Guid, CYVIVEXServiceEnvironment>();
        private static readonly object registryLock = new object();

        public static void RegisterService(IUBIKService service)
        {
            lock (registryLock)
            {
                m_services[service.ID] = service.Environment;
            }
        }

        public static bool IsRegistered(IUBIKService service)
        {
            CYVIVEXServiceEnvironment environment;
            lock (registryLock)
            {
                if (service == null || !m_services.TryGetValue(service.ID, out environment))
                {
                    return false;
                }
            }
            return environment != null && environment == service.Environment && environment.Active();
        }

        public static void UnRegisterService(IUBIKService service)
        {
            lock (registryLock)
            {
                m_services.Remove(service.ID);
            }
        }

        /// <summary>
        /// Terminates every registered environment and forgets all registrations and the shared environment, so
        /// each service builds a new one on its next call.
        /// </summary>
        public static void DestroyAll()
        {
            List<CYVIVEXServiceEnvironment> environments;
            lock (registryLock)
            {
                environments = m_services.Values.Where(environment => environment != null).Distinct().ToList();
                m_services.Clear();
            }
            CYVIVEXManagementService.ResetEnvironment();
            foreach (CYVIVEXServiceEnvironment environment in environments)
            {
                if (environment.Active())
                {
                    environment.Terminate();
                }
            }
        }
    }
}
