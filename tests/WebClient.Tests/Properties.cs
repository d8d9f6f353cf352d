using Xunit;

// The kernel's session slots and the service side's port are shared: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
