using CYVIVEX.Content;
using CYVIVEX.Injection;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.ExclusiveAccess;
using Xunit;

namespace CYVIVEX.Tests.Kernel
{
    public class CheckOutTests
    {
        [Fact]
        public void CheckOutAndReleaseCanBeVetoedPerApplication()
        {
            var kernel = new KernelEnvironment();
            ContentClass thing = kernel.NewThing("x");
            kernel.Environment.GetEventManager().CheckOutAllowed += (sender, e) => e.Cancel = e.Application == TargetApplication.IDESK;
            thing.BeforeRelease += (sender, e) => e.Cancel = true;

            Assert.False(thing.CheckOutAllowed(new Access { Application = TargetApplication.IDESK }));
            Assert.True(thing.CheckOutAllowed(new Access { Application = TargetApplication.CYVIVEX }));
            Assert.True(thing.CheckOutAllowed(null));
            Assert.False(thing.ReleaseAllowed(null));
        }

        class Access : IExclusiveAccessInformation
        {
            public TargetApplication Application { get; set; }
        }
    }
}
