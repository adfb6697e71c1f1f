using Xunit;

// The parts keep static state (packet registry, client singleton, tables, Console), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
