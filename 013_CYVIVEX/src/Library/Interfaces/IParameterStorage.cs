/*
 * Stores object values under string keys, with read access through the indexer, store-or-update, a
 * TryInit that reports success as a bool, and a snapshot of all pairs.
 */
using System.Collections.Generic;

namespace CYVIVEX.Library.Interfaces
{
    public interface IParameterStorage
    {
        object this[string index] { get; }

        void StoreOrUpdate(string key, object value);
        bool TryInit(string key, object value);
        KeyValuePair<string, object>[] Items { get; }
    }
}
