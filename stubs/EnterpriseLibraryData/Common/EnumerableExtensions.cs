// Stand-in for Enterprise Library 6's Microsoft.Practices.EnterpriseLibrary.Common.Utility.EnumerableExtensions
// (not served): the ForEach extension CYVIVEX.Data calls.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Utility
{
    public static class EnumerableExtensions
    {
        /// <summary>Runs the action on every item, in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> sequence, Action<T> action)
        {
            if (sequence == null) throw new ArgumentNullException(nameof(sequence));
            if (action == null) throw new ArgumentNullException(nameof(action));
            foreach (T item in sequence)
                action(item);
        }
    }
}
