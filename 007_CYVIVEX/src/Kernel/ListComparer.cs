/*
 * Compares lists element by element in order and hashes them, so lists can serve as keys of hashed
 * collections.
 */
using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.Kernel
{
    public class ListComparer<T>: IEqualityComparer<IList<T>>
    {
        public bool Equals(IList<T> x, IList<T> y)
        {
            return x.SequenceEqual(y);
        }

        public int GetHashCode(IList<T> obj)
        {
            // Only the first five elements feed the hash; for example, [1, 2] gives 1408. Lists
            // that are sequence-equal therefore always hash alike.
            const int magicNumber = 37;
            var hashCode = 1;
            foreach (var element in obj.Take(5))
                hashCode = magicNumber*hashCode + (element == null ? 0 : element.GetHashCode());

            return hashCode;
        }
    }

}
