/*
 * Equality comparer that treats two sequences as equal when they hold equal items in the same
 * order, so whole sequences can key sets and dictionaries.
 */
using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.Library.Classes.Utils
{
    public class EnumerableComparer<T> : IEqualityComparer<IEnumerable<T>>
    {
        public bool Equals(IEnumerable<T> seq1, IEnumerable<T> seq2)
        {
            return seq1.SequenceEqual(seq2);
        }

        public int GetHashCode(IEnumerable<T> seq)
        {
            unchecked
            {
                const int seed = 1234567;
                const int factor = 37;

                var hash = seed;
                foreach (var item in seq)
                {
                    // The hash depends on order, and null items hash to a fixed value: a sequence
                    // holding only null gives 1234567*37+52837 = 45731816.
                    hash = hash * factor + (item != null ? item.GetHashCode() : 52837);
                }

                return hash;
            }
        }
    }
}
