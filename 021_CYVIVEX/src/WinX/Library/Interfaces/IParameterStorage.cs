/*
 * String-keyed object store: indexer to read, StoreOrUpdate to write, TryInit for a bool-reporting
 * write, Items as pairs.
 */
using System.Collections.Generic;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IParameterStorage
    {
        object this[string index] { get; }

        void StoreOrUpdate(string key, object value);

        bool TryInit(string key, object value);

        KeyValuePair<string, object>[] Items { get; }
    }
}
