using System;
using CYVIVEX.Kernel;

using System.Threading.Tasks;

namespace CYVIVEX.Data
{
    /// <summary>
    /// Holds the connection string and the loaded environment; Initialize and ReloadCYVIVEXEnvironment
    /// run asynchronously and report success.
    /// </summary>
    public interface IUBIKEnvironmentHelper
    {
        String ConnectionString { get; set; }
        CYVIVEXEnvironment Environment { get; }
        Task<bool> ReloadCYVIVEXEnvironment();
        void Terminate();
        Task<bool> Initialize();        
        bool IsInitialized { get; }
    }
}
