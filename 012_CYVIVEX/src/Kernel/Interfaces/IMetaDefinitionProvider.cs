/*
 * Supplies an array of meta definition IDs as GUIDs.
 */
using System;

namespace CYVIVEX.Kernel.Interfaces
{
    public interface IMetaDefinitionProvider
    {
        Guid[] GetMetaDefintionIDs();
    }
}
