/*
 * Exercises the check-out manager's exclusive hold on a content item. A second check-out reports
 * the hold already in place, and both release and revert end the hold, each leaving a stored
 * record with its own status. Managers sharing one environment find a check-out stored by another
 * manager. Event handlers can veto check-out per application and veto release per item.
 */
using System;
using System.Linq;
using CYVIVEX.Content;
using CYVIVEX.Injection;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.ExclusiveAccess;
using Xunit;

namespace CYVIVEX.Tests.Kernel
{
    public class CheckOutTests
    {
        // The check-out records as the data layer defines them.
        static KernelEnvironment WithCheckOutRecords()
        {
            // Registers the exclusive-access record class under its fixed UID, so the manager's
            // saves and queries go through the in-memory store of the mocked factory.
            var kernel = new KernelEnvironment();
            kernel.DefineClass(ExclusiveAccessItem.METACLASS_UID, "EXCLUSIVE_ACCESS", () => new ExclusiveAccessItem(), ("CHECKOUT_STATUS", PropertyTypes.Int),
                ("CHECKOUT_TS", PropertyTypes.DateTime), ("OWNER", PropertyTypes.Reference), ("RELEASE_TS", PropertyTypes.DateTime), ("LOGIN", PropertyTypes.Reference));
            return kernel;
        }

        [Fact]
        public void CheckOutHoldsTheItemUntilItIsReleased()
        {
            var kernel = WithCheckOutRecords();
            var document = (Document)kernel.NewThing("x");
            ICheckOutManager manager = kernel.Environment.GetCheckOutManager();

            Assert.True(manager.TryToCheckOut(document, null, out CheckOutStatus status));
            Assert.True(status.CheckedOut);
            Assert.Same(document, status.Content);
            Assert.Same(status, manager.GetStatus(document));
            // A second attempt fails and hands back the status of the existing hold, not a new
            // one.
            Assert.False(manager.TryToCheckOut(document, null, out CheckOutStatus held));
            Assert.Same(status, held);

            Assert.True(manager.TryToRelease(document, null));
            Assert.Null(manager.GetStatus(document));
            Assert.True(manager.TryToCheckOut(document, null, out status));
            // Revert ends the second hold differently from a release: its release timestamp does
            // not compare as at or after its check-out time.
            Assert.True(manager.TryToRevert(document));

            var history = manager.GetHistory(document);
            Assert.Equal(new[] { false, false }, history.Select(h => h.CheckedOut));
            Assert.True(history[0].CheckedOutTS <= history[1].CheckedOutTS);
            Assert.True(history[0].ReleaseTS >= history[0].CheckedOutTS);
            Assert.False(history[1].ReleaseTS >= history[1].CheckedOutTS);
            // Two holds leave exactly two records, so each check-out and its ending share one
            // record; the released one ends with status 1 and the reverted one with -2.
            Assert.Equal(new[] { 1, -2 }, kernel.Stored.OfType<ExclusiveAccessItem>().Select(r => r.Status));
        }

        [Fact]
        public void ManagersOfOtherServersFindTheStoredCheckOut()
        {
            var kernel = WithCheckOutRecords();
            var document = (Document)kernel.NewThing("x");
            // This manager is created before the check-out, the later one after it.
            var earlier = new CheckOutManager(kernel.Environment);
            kernel.Environment.GetCheckOutManager().TryToCheckOut(document, null, out CheckOutStatus status);
            var later = new CheckOutManager(kernel.Environment);

            Assert.False(later.TryToCheckOut(document, null, out CheckOutStatus held));
            Assert.True(held.CheckedOut);
            // The earlier cache lags; the release finds the check-out in the database.
            Assert.Null(earlier.GetStatus(document));
            Assert.True(earlier.TryToRelease(document, null));
            // A freshly created manager reads the stored state, which shows the release reached
            // the store and not just a cache.
            Assert.Null(new CheckOutManager(kernel.Environment).GetStatus(document));
            earlier.Terminate();
            later.Terminate();
        }

        [Fact]
        public void CheckOutAndReleaseCanBeVetoedPerApplication()
        {
            var kernel = new KernelEnvironment();
            ContentClass thing = kernel.NewThing("x");
            // The handler cancels only for IDESK, so access for other applications passes.
            kernel.Environment.GetEventManager().CheckOutAllowed += (sender, e) => e.Cancel = e.Application == TargetApplication.IDESK;
            // BeforeRelease is attached to this item, and its handler cancels every release.
            thing.BeforeRelease += (sender, e) => e.Cancel = true;

            Assert.False(thing.CheckOutAllowed(new Access { Application = TargetApplication.IDESK }));
            Assert.True(thing.CheckOutAllowed(new Access { Application = TargetApplication.CYVIVEX }));
            Assert.True(thing.CheckOutAllowed(null));
            Assert.False(thing.ReleaseAllowed(null));
        }

        /// <summary>
        /// Minimal access information carrying only the application that the check-out veto
        /// inspects.
        /// </summary>
        class Access : IExclusiveAccessInformation
        {
            public TargetApplication Application { get; set; }
        }
    }
}
