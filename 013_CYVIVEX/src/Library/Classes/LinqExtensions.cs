/*
 * Splits a sequence into consecutive lists by index, e.g. five items with size 2 give
 * [a,b],[c,d],[e]; the ToList calls make it run eagerly.
 */
using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.Library.Classes
{
    public static class LinqExtensions
    {
        public static IEnumerable<IEnumerable<T>> ChunkBy<T>(this IEnumerable<T> source, int chunkSize)
        {
            return source
                .Select((x, i) => new { Index = i, Value = x })
                .GroupBy(x => x.Index / chunkSize)
                .Select(x => x.Select(v => v.Value).ToList())
                .ToList();
        }
    }
}
