using Xunit;

// The game keeps its managers in static fields (Self, loggers, prefs): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
