/*
 * Verifies how PropertyValueComparer orders objects by one property's value. Objects without a
 * value come first, and an unset Guid sorts before a set one. The comparer yields equality when
 * the property is unknown, when the name is null and when the first object is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Comparer;
using Moq;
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

            // COUNT values 3, 1, none and 2 sort to none, 1, 2, 3.
            things.Sort(new PropertyValueComparer("COUNT"));
            Assert.Equal(new BaseClass[] { none, one, two, three }, things);

            things.Sort(new PropertyValueComparer("LABEL"));
            // By LABEL the order becomes a, b, c, d, so the item without a COUNT now sits by its
            // label.
            Assert.Equal(new BaseClass[] { one, none, three, two }, things);
        }

        [Fact]
        public void ItemsWithoutAGuidValueSortBeforeItemsWithOne()
        {
            var kernel = new KernelEnvironment();
            // No object is found for the key, so the value is the plain Guid.
            kernel.Factory.Setup(f => f.ContentObject(It.IsAny<Guid>())).Returns((ContentClass)null);
            var keyed = kernel.DefineClass("KEYED", () => new Document(), ("KEY", PropertyTypes.Guid));
            BaseClass withKey = keyed.CreateTemporaryInstance(), withoutKey = keyed.CreateTemporaryInstance();
            withKey.TrySetValue("KEY", Guid.NewGuid());

            // The results are exactly -1 and 1 here, not just any negative or positive number.
            Assert.Equal(-1, new PropertyValueComparer("KEY").Compare(withoutKey, withKey));
            Assert.Equal(1, new PropertyValueComparer("KEY").Compare(withKey, withoutKey));
        }

        [Fact]
        public void ItemsWithoutThePropertyOrWithoutANameCompareEqual()
        {
            var kernel = new KernelEnvironment();
            Assert.Equal(0, new PropertyValueComparer("UNKNOWN").Compare(kernel.NewThing("x", 1), kernel.NewThing("y", 2)));
            Assert.Equal(0, new PropertyValueComparer(null).Compare(kernel.NewThing("x", 1), kernel.NewThing("y", 2)));
            // A null first item also yields 0.
            Assert.Equal(0, new PropertyValueComparer("COUNT").Compare(null, kernel.NewThing("y", 2)));
        }
    }
}
