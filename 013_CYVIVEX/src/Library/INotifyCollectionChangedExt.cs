/*
 * Collection change notification that also reports whether the collection has been deinitialized.
 */
using System.Collections.Specialized;

namespace CYVIVEX.Library
{
    public interface INotifyCollectionChangedExt : INotifyCollectionChanged
    {
        bool Deinitialized { get; }
    }
}
