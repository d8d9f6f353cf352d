using System.Collections.Generic;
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
            // Sucess looks through references at every depth: a failure two levels down fails a
            // result that is itself OK.
            Assert.False(result.Sucess());
        }
    }
}
