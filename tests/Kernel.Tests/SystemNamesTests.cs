using System.Linq;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification.SSO;
using Xunit;

namespace CYVIVEX.Tests.Kernel
{
    public class SystemNamesTests
    {
        // The data layer knows many system values under names of its own (aliases); the kernel's
        // lists of system values still name each value as the kernel declares it.
        [Theory]
        [InlineData(typeof(SystemStrings), (int)SystemStrings.CTS, "CTS")]
        [InlineData(typeof(SystemSettings), (int)SystemSettings.DatabaseTimeZone, "DatabaseTimeZone")]
        public void SystemListsNameAliasedValuesAsTheKernelDeclaresThem(System.Type type, int value, string name)
        {
            var kernel = new KernelEnvironment().Started();
            MetaClass relations = kernel.DefineClass("RELATION", () => new Relationship());
            kernel.Environment.AddSystemObject(SystemObjects.RELATION_SELECTIVELIST_ITEM, relations.CreateNewInstance());

            var list = new SystemSelectiveList(kernel.Environment, type);
            Assert.Equal(name, list.Items().Single(item => Equals(item.Value, value)).Name);
        }

        // Sync and IO operations are flags: clearing one from a combination leaves the other whole.
        [Fact]
        public void OperationFlagsClearedFromACombinationLeaveTheOthersWhole()
        {
            Assert.Equal(SyncOperation.UPDATE_BRANCH, (SyncOperation.UPDATE | SyncOperation.UPDATE_BRANCH) & ~SyncOperation.UPDATE);
            Assert.Equal(IOOperation.CREATE, (IOOperation.READ | IOOperation.CREATE) & ~IOOperation.READ);
        }
    }
}
