using System.Collections.Generic;
using CYVIVEX.Kernel;
using Xunit;

namespace CYVIVEX.Tests.Kernel
{
    public class ListTests
    {
        [Fact]
        public void GetRangeReturnsTheRemainingItemsWhenFewerThanCountAreLeft()
        {
            var list = new CYVIVEXList<int>();
            list.AddRange(new[] { 1, 2, 3, 4, 5 });

            // A count past the end yields the remaining items, where List<T>.GetRange would throw
            // ArgumentException.
            Assert.Equal(new List<int> { 4, 5 }, list.GetRange(3, 10));
        }
    }
}
