using Xunit;

// The engine stand-in's host state is static: tests that use it run one at a time and each
// starts with EngineHost.Reset().
[assembly: CollectionBehavior(DisableTestParallelization = true)]
