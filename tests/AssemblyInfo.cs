using Xunit;

// The window tests share one Windows Forms runtime under Mono: run the tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
