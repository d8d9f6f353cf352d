using System.Collections.Generic;
using CYVIVEX.Interface;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Replication;
using Xunit;

namespace CYVIVEX.Tests.Kernel
{
    public class ReplicationResultTests
    {
        [Fact]
        public void FailedNestedReferenceMakesTheReplicationFail()
        {
            var nested = new ReplicationResult { OK = false };
            var reference = new ReplicationResult { OK = true, References = new List<ReplicationResult> { nested } };
            var result = new ReplicationResult { OK = true, References = new List<ReplicationResult> { reference } };
            Assert.False(result.Sucess());
        }

        // A property a proxy takes from the kernel (Master) is written out to the outside system;
        // one without a mode is synced in neither direction.
        [Fact]
        public void ProxyPropertiesOfTheMasterModeAreExportedAndUnsetOnesAreNot()
        {
            var master = new ProxyPropertyImportInformation(null, -1, "LABEL", -1, PropertyTypes.String) { UpdateMode = ProxyUpdateModes.Master };
            var unset = new ProxyPropertyImportInformation(null, -1, "LABEL", -1, PropertyTypes.String) { UpdateMode = ProxyUpdateModes.Undefined };
            Assert.Equal(new[] { true, false }, new[] { master.UpdateAllowed(false), master.UpdateAllowed(true) });
            Assert.Equal(new[] { false, false }, new[] { unset.UpdateAllowed(false), unset.UpdateAllowed(true) });
        }
    }
}
