using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Extensions
{
    /// <summary>
    /// A Collection of useful extensions for collections.
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// Determines whether the source <see cref="IEnumerable{T}"/> instance is empty.
        /// </summary>
        /// <typeparam name="T">The element type.</typeparam>
        /// <param name="list">The source list.</param>
        /// <returns>true if <paramref name="list"/> is empty; false otherwise.</returns>
        public static bool IsEmpty<T>(this ICollection<T> list)
        {
            // Throws on a null list. Use IsNullOrEmpty when null is possible.
            return list.Count == 0;
        }

        /// <summary>
        /// Determines whether the source <see cref="IEnumerable{T}"/> instance is empty or null.
        /// </summary>
        /// <typeparam name="T">The element type.</typeparam>
        /// <param name="list">The source list.</param>
        /// <returns>true if <paramref name="list"/> is empty or null; false otherwise.</returns>
        public static bool IsNullOrEmpty<T>(this ICollection<T> list)
        {
            return list == null || list.Count == 0;
        }

        /// <summary>
        /// Removes the first element from the source <see cref="IList{T}"/> instance,
        /// if the list is not empty.
        /// </summary>
        /// <typeparam name="T">The type of the element.</typeparam>
        /// <param name="list">The source list.</param>
        public static bool RemoveFirst<T>(this IList<T> list)
        {
            if (list != null && list.Count > 0)
            {
                list.RemoveAt(0);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Takes the first element of the source <see cref="IList{T}"/> instance,
        /// and removes it, very similar to a stack's pop behaviour.
        /// </summary>
        /// <typeparam name="T">The type of the element.</typeparam>
        /// <param name="list">The source list.</param>
        /// <returns>
        /// The first element of the source list.
        /// </returns>
        public static T TakeFirstOrDefault<T>(this IList<T> list)
        {
            if (list != null && list.Count > 0)
            {
                // Reads index 0 before removing it. On a non-empty list FirstOrDefault returns
                // that element, which may itself be a null or default value.
                var element = list.FirstOrDefault();

                list.RemoveAt(0);

                return element;
            }

            // An empty list and a list whose first element is default both return default. Use
            // TryTakeFirst to tell them apart.
            return default(T);
        }

        /// <summary>
        /// Takes the first element of the source <see cref="IList{T}"/> instance,
        /// removes it, and returns true. If the list is empty, it returns false.
        /// Very similar to a stack's pop behaviour.
        /// </summary>
        /// <typeparam name="T">The type of the element.</typeparam>
        /// <param name="list">The source list.</param>
        /// <param name="element">The first element of the source list.</param>
        /// <returns>
        /// True if the list was not empty, false if the list was empty.
        /// </returns>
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

        /// <summary>
        /// Returns the empty list if the source <see cref="ICollection{T}"/>
        /// instance is null. Used to avoid weeding out null references everytime.
        /// </summary>
        /// <typeparam name="T">The element type.</typeparam>
        /// <param name="list">The source list.</param>
        /// <returns>If <paramref name="list"/> is null, then an zero-item enumerable, otherwise <paramref name="list"/></returns>
        public static ICollection<T> EmptyIfNull<T>(this ICollection<T> list)
        {
            // A new, writable list is created on every null call. Items added to it are not stored
            // anywhere else.
            return list ?? new List<T>();
        }

        /// <summary>
        /// Lazy: items are cloned on each enumeration, so enumerating twice gives two separate sets
        /// of copies.
        /// </summary>
        public static IEnumerable<T> Clone<T>(this IEnumerable<T> enumerableToClone) where T:ICloneable
        {
           return enumerableToClone.Select(item => (T) item.Clone());
        }

        /// <summary>
        /// Adds unique element to a list
        /// </summary>
        /// <param name="list">The list to that should be extended</param>
        /// <param name="toAdd">Is added , if not contained in list</param>
        /// <typeparam name="T">The element type.</typeparam>
        public static void AddUnique<T>(this IList<T> list, IEnumerable<T> toAdd)
        {
            // A null list throws. Duplicates inside toAdd are added only once, because each added
            // item is seen by the later Contains checks. Cost is O(n*m).
            if (toAdd != null)
            {
                foreach(var item in toAdd)
                    if(!list.Contains(item))
                        list.Add(item);
            }
        }
    }
}
