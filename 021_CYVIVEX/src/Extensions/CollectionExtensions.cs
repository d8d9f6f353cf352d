/*
 * Small helpers that treat a list like a queue: they check for emptiness and remove or take the
 * element at index 0. Every helper except IsEmpty treats a null list like an empty one and does
 * not throw.
 */
using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.Extensions
{
    public static class CollectionExtensions
    {
        public static bool IsEmpty<T>(this ICollection<T> list)
        {
            // Unlike the other helpers, a null collection throws NullReferenceException here
            // because Count is read directly.
            return list.Count == 0;
        }
        
        public static bool RemoveFirst<T>(this IList<T> list)
        {
            if (list != null && list.Count > 0)
            {
                list.RemoveAt(0);
                return true;
            }
            return false;
        }

        public static T TakeFirstOrDefault<T>(this IList<T> list)
        {
            if (list != null && list.Count > 0)
            {
                T element = list.FirstOrDefault();
                list.RemoveAt(0);
                return element;
            }
            return default(T);
        }

        /// <summary>
        /// A default result from TakeFirstOrDefault looks the same when the list is empty and when
        /// its first element is null or zero; the bool returned here tells the two cases apart.
        /// </summary>
        public static bool TryTakeFirst<T>(this IList<T> list, out T element)
        {
            if (list != null && list.Count > 0)
            {
                element = list.FirstOrDefault();
                list.RemoveAt(0);
                return true;
            }
            element = default(T);
            return false;
        }
    }
}
