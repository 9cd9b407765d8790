using Xunit;

// The programs keep their state in static globals (GameSynth.Globals and each program's own), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
