using Xunit;

// The engine stand-in and the game's singletons are global: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
