/*
 * Contract for preloading data for new instances, which also exposes a count of preload triggers.
 */
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Content;

namespace CYVIVEX.Data
{
    public interface IDataPreloadManager
    {
        void PreLoadDataForNewInstances(IEnumerable<CYVIVEX.Kernel.BaseClass> instances);
        
        int PreloadTriggerCount { get; }
    }
}
