using Xunit;

// The WinX kernel's data provider slot is static: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
