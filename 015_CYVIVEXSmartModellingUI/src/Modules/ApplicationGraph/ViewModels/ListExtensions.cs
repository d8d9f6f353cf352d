/*
 * Adds a FirstOrDefault for lists whose predicate is awaited. Items are tested one at a time in
 * list order, the first match is returned, and default(T) is returned when nothing matches or the
 * list is empty.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels
{
    public static class ListExtensions
    {
        public async static Task<T> FirstOrDefaultAsync<T>(this List<T> list, Func<T, Task<bool>> asyncPredicate)
        {
            foreach (var item in list)
            { 
                if (await asyncPredicate(item))
                {
                    return item;
                }
            }

            return default(T);
        }
    }
}
