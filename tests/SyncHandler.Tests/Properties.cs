using Xunit;

// The kernel's session slots are plain static dictionaries: sessions are set up one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
