using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Comparer;
using Xunit;

namespace CYVIVEX.Tests.Kernel
{
    public class ComparerTests
    {
        [Fact]
        public void PropertyValueComparerSortsByTheValueWithMissingValuesFirst()
        {
            var kernel = new KernelEnvironment();
            ContentClass three = kernel.NewThing("c", 3), one = kernel.NewThing("a", 1), none = kernel.NewThing("b"), two = kernel.NewThing("d", 2);
            var things = new List<BaseClass> { three, one, none, two };

            things.Sort(new PropertyValueComparer("COUNT"));
            Assert.Equal(new BaseClass[] { none, one, two, three }, things);

            things.Sort(new PropertyValueComparer("LABEL"));
            Assert.Equal(new BaseClass[] { one, none, three, two }, things);
        }

        [Fact]
        public void ItemsWithoutThePropertyOrWithoutANameCompareEqual()
        {
            var kernel = new KernelEnvironment();
            Assert.Equal(0, new PropertyValueComparer("UNKNOWN").Compare(kernel.NewThing("x", 1), kernel.NewThing("y", 2)));
            Assert.Equal(0, new PropertyValueComparer(null).Compare(kernel.NewThing("x", 1), kernel.NewThing("y", 2)));
            Assert.Equal(0, new PropertyValueComparer("COUNT").Compare(null, kernel.NewThing("y", 2)));
        }
    }
}
